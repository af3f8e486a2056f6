// Stand-in for the SolidFramework PDF SDK: PDF objects built by the program, written through PDFsharp.
using System;
using System.Collections.Generic;
using Sharp = PdfSharp.Pdf;

namespace SolidFramework.Pdf.Plumbing
{
    public abstract class PdfItem
    {
        protected PdfItem(PdfDocument document)
        {
            Document = document;
        }

        public PdfDocument Document { get; private set; }

        internal abstract Sharp.PdfItem ToSharp();
    }

    public class PdfNull : PdfItem
    {
        public PdfNull(PdfDocument document) : base(document)
        {
        }

        internal override Sharp.PdfItem ToSharp()
        {
            return Sharp.PdfNull.Value;
        }
    }

    public class PdfBoolean : PdfItem
    {
        public PdfBoolean(PdfDocument document) : base(document)
        {
        }

        public bool Value { get; set; }

        internal override Sharp.PdfItem ToSharp()
        {
            return new Sharp.PdfBoolean(Value);
        }
    }

    public class PdfNumber : PdfItem
    {
        public PdfNumber(PdfDocument document) : base(document)
        {
        }

        public double Value { get; set; }

        internal override Sharp.PdfItem ToSharp()
        {
            if (Value == Math.Floor(Value) && Math.Abs(Value) < int.MaxValue)
                return new Sharp.PdfInteger((int)Value);
            return new Sharp.PdfReal(Value);
        }
    }

    public class PdfName : PdfItem
    {
        public PdfName(PdfDocument document) : base(document)
        {
        }

        public string Value { get; set; }

        internal override Sharp.PdfItem ToSharp()
        {
            return new Sharp.PdfName("/" + Value);
        }
    }

    public class PdfReference : PdfItem
    {
        public PdfReference(PdfDocument document) : base(document)
        {
        }

        public int ObjectId { get; set; }

        public int GenerationId { get; set; }

        internal override Sharp.PdfItem ToSharp()
        {
            return Document.Sharp.Internals.GetObject(new Sharp.PdfObjectID(ObjectId, GenerationId));
        }
    }

    public class PdfArray : PdfItem
    {
        private readonly List<PdfItem> items = new List<PdfItem>();

        public PdfArray(PdfDocument document) : base(document)
        {
        }

        public void Add(PdfItem item)
        {
            items.Add(item);
        }

        internal override Sharp.PdfItem ToSharp()
        {
            var array = new Sharp.PdfArray(Document.Sharp);
            foreach (PdfItem item in items)
                array.Elements.Add(item.ToSharp());
            return array;
        }
    }

    // A dictionary: either a new one built by the program, or one of the document's own (the catalog).
    public class PdfDictionary : PdfItem
    {
        private readonly Dictionary<string, PdfItem> items = new Dictionary<string, PdfItem>();
        internal readonly Sharp.PdfDictionary existing;

        public PdfDictionary(PdfDocument document) : base(document)
        {
        }

        internal PdfDictionary(PdfDocument document, Sharp.PdfDictionary existing) : base(document)
        {
            this.existing = existing;
        }

        public PdfItem this[string key]
        {
            set
            {
                if (existing == null)
                    items[key] = value;
                else if (value == null)
                    existing.Elements.Remove("/" + key);
                else
                    existing.Elements["/" + key] = value.ToSharp();
            }
        }

        public bool ContainsKey(string key)
        {
            return existing == null ? items.ContainsKey(key) : existing.Elements.ContainsKey("/" + key);
        }

        public void Remove(string key)
        {
            this[key] = null;
            items.Remove(key);
        }

        public void ClearMetadata()
        {
            Remove("Metadata");
        }

        internal override Sharp.PdfItem ToSharp()
        {
            if (existing != null)
                return existing;
            var dictionary = new Sharp.PdfDictionary(Document.Sharp);
            foreach (var pair in items)
                dictionary.Elements["/" + pair.Key] = pair.Value.ToSharp();
            return dictionary;
        }
    }

    public enum PageLayout
    {
        SinglePage,
        OneColumn,
        TwoColumnLeft,
        TwoColumnRight,
        TwoPageLeft,
        TwoPageRight,
    }

    public enum PageMode
    {
        UseNone,
        UseOutlines,
        UseThumbnails,
        UseFullScreen,
        UseLayers,
        UseAttachments,
    }

    // The document catalog (/Root).
    public class Catalog : PdfDictionary
    {
        internal Catalog(PdfDocument document, Sharp.PdfDictionary catalog) : base(document, catalog)
        {
        }

        public PdfItem OpenAction
        {
            set { this["OpenAction"] = value; }
        }

        public PageLayout PageLayout
        {
            set { existing.Elements["/PageLayout"] = new Sharp.PdfName("/" + value); }
        }

        public PageMode PageMode
        {
            set { existing.Elements["/PageMode"] = new Sharp.PdfName("/" + (value == PageMode.UseLayers ? "UseOC" : value == PageMode.UseThumbnails ? "UseThumbs" : value.ToString())); }
        }

        public void RemoveViewerPreferences()
        {
            Remove("ViewerPreferences");
        }
    }

    public class PdfDate
    {
        public PdfDate(DateTime value)
        {
            Value = value;
        }

        public DateTime Value { get; private set; }
    }

    // Passwords, permissions and algorithm for PdfDocument.SaveProtected.
    public class PdfPasswordSecurityHandler
    {
        public string OpenPassword { get; set; }

        public string OwnerPassword { get; set; }

        public AccessPermissions Permissions { get; set; }

        public EncryptionAlgorithm EncryptionAlgorithm { get; set; }
    }

    public enum RestrictedPrinting
    {
        Disabled,
        LowResolution,
        HighResolution,
    }

    public enum RestrictedChangesAllowed
    {
        Disabled,
        PageTemplatingInsertRotateDelete,
        OnlyFillFormFields,
        CommentingDigitalSigningFillingInFormFields,
        AnythingExceptExtractingPagesForFullPageRefinements,
    }
}
