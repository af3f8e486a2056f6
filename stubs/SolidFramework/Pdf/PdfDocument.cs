// Stand-in for the SolidFramework PDF SDK: a PDF file opened for reading and changing (PDFsharp underneath).
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf.IO;
using SolidFramework.Pdf.Plumbing;
using Sharp = PdfSharp.Pdf;

namespace SolidFramework.Pdf
{
    public class PdfDocument : IDisposable
    {
        internal Sharp.PdfDocument Sharp;
        private bool ownerRights;
        private PdfDocumentInfo info;

        public PdfDocument(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool Dirty { get; set; }

        public int PageCount
        {
            get { return Sharp.PageCount; }
        }

        // The PDF version, e.g. "1.4".
        public string Version
        {
            get { return (Sharp.Version / 10) + "." + (Sharp.Version % 10); }
        }

        public void Open()
        {
            Open(null);
        }

        // Throws PasswordRequiredException when the password does not open the file, BadDataException when it is no PDF.
        public void Open(string password)
        {
            using (PageText.Open(Path, password))
            {
            }
            byte[] bytes = File.ReadAllBytes(Path);
            try
            {
                Sharp = PdfReader.Open(new MemoryStream(bytes), password ?? string.Empty, PdfDocumentOpenMode.Modify);
                ownerRights = true;
            }
            catch (Exception)
            {
                try
                {
                    Sharp = PdfReader.Open(new MemoryStream(bytes), password ?? string.Empty, PdfDocumentOpenMode.Import);
                }
                catch (Exception e)
                {
                    throw new BadDataException(e.Message);
                }
            }
        }

        public bool IsEncrypted
        {
            get { return Sharp.SecurityHandler.Elements.ContainsKey("/Filter"); }
        }

        public AuthenticationModeType AuthenticationMode
        {
            get
            {
                if (!IsEncrypted)
                    return AuthenticationModeType.None;
                return ownerRights ? AuthenticationModeType.User : AuthenticationModeType.Owner;
            }
        }

        public AccessPermissions AccessPermissions
        {
            get
            {
                if (AuthenticationMode != AuthenticationModeType.Owner)
                    return AccessPermissions.All;
                // /P is a signed 32-bit value, which some writers store unsigned (e.g. 4294967292).
                var value = Sharp.SecurityHandler.Elements["/P"] as PdfSharp.Pdf.PdfLongInteger;
                int p = value != null ? unchecked((int)value.Value) : Sharp.SecurityHandler.Elements.GetInteger("/P");
                return (AccessPermissions)p & AccessPermissions.All;
            }
        }

        public EncryptionAlgorithm EncryptionAlgorithm
        {
            get
            {
                if (!IsEncrypted)
                    return EncryptionAlgorithm.None;
                var handler = Sharp.SecurityHandler.Elements;
                switch (handler.GetInteger("/V"))
                {
                    case 1:
                        return EncryptionAlgorithm.RC4_40;
                    case 2:
                        return handler.GetInteger("/Length") > 40 ? EncryptionAlgorithm.RC4_128 : EncryptionAlgorithm.RC4_40;
                    case 4:
                        return EncryptionAlgorithm.AES_128;
                    default:
                        return EncryptionAlgorithm.AES_256;
                }
            }
        }

        public PdfDictionary Catalog
        {
            get { return new Catalog(this, Sharp.Internals.Catalog); }
        }

        public PdfDictionary CatalogDictionary
        {
            get { return Catalog; }
        }

        public PdfDocumentInfo Info
        {
            get { return info ?? (info = new PdfDocumentInfo(Sharp.Info)); }
        }

        public IList<PdfPage> GetPages()
        {
            var pages = new List<PdfPage>();
            for (int i = 0; i < Sharp.PageCount; i++)
                pages.Add(new PdfPage(this, i, Sharp.Pages[i]));
            return pages;
        }

        public void Save()
        {
            info?.Apply();
            Sharp.Save(Path);
            Dirty = false;
        }

        public void SaveProtected(PdfPasswordSecurityHandler handler)
        {
            var settings = Sharp.SecuritySettings;
            settings.UserPassword = handler.OpenPassword ?? string.Empty;
            settings.OwnerPassword = handler.OwnerPassword ?? handler.OpenPassword ?? string.Empty;
            switch (handler.EncryptionAlgorithm)
            {
                case EncryptionAlgorithm.RC4_40:
                    Sharp.SecurityHandler.SetEncryptionToV1();
                    break;
                case EncryptionAlgorithm.RC4_128:
                    Sharp.SecurityHandler.SetEncryptionToV2With128Bits();
                    break;
                case EncryptionAlgorithm.AES_128:
                    Sharp.SecurityHandler.SetEncryptionToV4UsingAES();
                    break;
                default:
                    Sharp.SecurityHandler.SetEncryptionToV5();
                    break;
            }
            AccessPermissions p = handler.Permissions;
            settings.PermitPrint = (p & AccessPermissions.Printing) != 0;
            settings.PermitFullQualityPrint = (p & AccessPermissions.FaithfulPrinting) != 0;
            settings.PermitModifyDocument = (p & AccessPermissions.ModifyContents) != 0;
            settings.PermitExtractContent = (p & AccessPermissions.ExtractTextGraphics) != 0;
            settings.PermitAnnotations = (p & AccessPermissions.CommentingDigitalSigningFillingInFormFields) != 0;
            settings.PermitFormsFill = (p & AccessPermissions.FillForms) != 0;
            settings.PermitAssembleDocument = (p & AccessPermissions.InsertDeleteRotateDocument) != 0;
            Save();
        }

        public void Close()
        {
            Sharp?.Close();
            Sharp = null;
        }

        public void Dispose()
        {
            Close();
        }
    }

    // The document information dictionary.
    public class PdfDocumentInfo
    {
        private readonly Sharp.PdfDocumentInformation info;

        internal PdfDocumentInfo(Sharp.PdfDocumentInformation info)
        {
            this.info = info;
        }

        public string Title { get { return info.Title; } set { info.Title = value; } }

        public string Author { get { return info.Author; } set { info.Author = value; } }

        public string Subject { get { return info.Subject; } set { info.Subject = value; } }

        public string Keywords { get { return info.Keywords; } set { info.Keywords = value; } }

        public string Producer { get; set; }

        public PdfDate CreationDate { get; set; }

        public PdfDate ModificationDate { get; set; }

        internal void Apply()
        {
            if (Producer != null)
                info.Elements.SetString("/Producer", Producer);
            if (CreationDate != null)
                info.CreationDate = CreationDate.Value;
            if (ModificationDate != null)
                info.ModificationDate = ModificationDate.Value;
        }
    }
}
