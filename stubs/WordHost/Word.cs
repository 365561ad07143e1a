// Stand-in for Microsoft Word's object model: the members the add-in calls (Documents.Count, ActiveDocument.Name,
// ActiveDocument.ExportAsFixedFormat, ActiveWindow.Caption, ScreenRefresh). The add-in sees these objects through
// LateBoundProxy as its own Word interop interfaces. The PDF export is a plain stand-in for Word's renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;

namespace WordHost
{
    public class WordApplication
    {
        private readonly Action _screenRefresh;

        public WordApplication(Action screenRefresh) => _screenRefresh = screenRefresh;

        /// <summary>The open document; null when no document is open.</summary>
        public WordDocument? ActiveDocument { get; set; }

        public WordDocuments Documents => new WordDocuments(this);

        public WordWindow ActiveWindow => new WordWindow(this);

        public void ScreenRefresh() => _screenRefresh();
    }

    public class WordDocuments
    {
        private readonly WordApplication _application;

        public WordDocuments(WordApplication application) => _application = application;

        public int Count => _application.ActiveDocument is null ? 0 : 1;
    }

    public class WordWindow
    {
        private readonly WordApplication _application;

        public WordWindow(WordApplication application) => _application = application;

        public string Caption => _application.ActiveDocument?.Name ?? "";
    }

    public class WordDocument
    {
        private const int LinesPerPage = 60;

        public WordDocument(string path) => FullName = Path.GetFullPath(path);

        public string FullName { get; }

        public string Name => Path.GetFileName(FullName);

        public string Text => File.ReadAllText(FullName);

        /// <summary>Writes a one-page PDF of the document's text (Helvetica, the lines that fit on one A4 page).</summary>
        public void ExportAsFixedFormat(string OutputFileName)
        {
            var content = new StringBuilder("BT /F1 11 Tf 13 TL 50 800 Td\n");
            foreach (string line in Text.Replace("\r", "").Split('\n').Take(LinesPerPage))
            {
                content.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            }
            content.Append("ET");
            byte[] stream = Latin1.GetBytes(content.ToString());

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                $"<< /Length {stream.Length} >>\nstream\n{Latin1.GetString(stream)}\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            offsets.ForEach(offset => pdf.Append($"{offset:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllBytes(OutputFileName, Latin1.GetBytes(pdf.ToString()));
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1", new EncoderReplacementFallback("?"), DecoderFallback.ReplacementFallback);
    }

    /// <summary>
    /// Hands a host object to the add-in as one of the add-in's own interfaces: each call is made by member name on
    /// the object (extra trailing arguments dropped), and a returned object is wrapped again where the interface
    /// member returns an interface.
    /// </summary>
    public class LateBoundProxy : RealProxy
    {
        private readonly object _target;

        public LateBoundProxy(Type interfaceType, object target) : base(interfaceType) => _target = target;

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            try
            {
                MethodInfo method = _target.GetType().GetMethod(call.MethodName)
                    ?? throw new MissingMemberException(_target.GetType().Name, call.MethodName);
                object? result = method.Invoke(_target, call.Args.Take(method.GetParameters().Length).ToArray());
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                if (result is not null && returnType.IsInterface)
                {
                    result = new LateBoundProxy(returnType, result).GetTransparentProxy();
                }
                return new ReturnMessage(result, call.Args, call.ArgCount, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }
    }
}
