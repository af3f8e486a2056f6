// Stand-in for the SolidFramework PDF SDK: document security (permission bits, authentication, encryption).
using System;

namespace SolidFramework.Pdf
{
    // The PDF permission bits (/P).
    [Flags]
    public enum AccessPermissions
    {
        None = 0,
        Printing = 1 << 2,
        ModifyContents = 1 << 3,
        ExtractTextGraphics = 1 << 4,
        CommentingDigitalSigningFillingInFormFields = 1 << 5,
        FillForms = 1 << 8,
        ViewerHintBitEnable = 1 << 9,
        InsertDeleteRotateDocument = 1 << 10,
        FaithfulPrinting = 1 << 11,
        PermissionsRevision3 = Printing | ModifyContents | ExtractTextGraphics | CommentingDigitalSigningFillingInFormFields | FillForms | ViewerHintBitEnable | InsertDeleteRotateDocument | FaithfulPrinting,
        All = PermissionsRevision3,
        Available = All,
        Print = Printing,
        EnablePrint = Printing,
        Modify = ModifyContents,
        ExtractText = ExtractTextGraphics,
        CopyExtractContent = ExtractTextGraphics,
        Insert = InsertDeleteRotateDocument,
    }

    // None: not encrypted. User: encrypted, opened with full rights. Owner: encrypted, opened without owner rights.
    public enum AuthenticationModeType
    {
        None,
        User,
        Owner,
        NoPasswordSet = None,
        UserPasswordSet = User,
    }

    public enum EncryptionAlgorithm
    {
        None,
        RC4_40,
        RC4_128,
        AES_128,
        AES_256,
    }
}
