/*
 * Identifies one of two columns: a name column and a status column.
 */
namespace BelsaTra.App
{
    public enum Column
    {
        Name,
        Status,
    }
}
