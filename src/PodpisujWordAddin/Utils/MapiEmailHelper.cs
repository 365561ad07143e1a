/*
 * Hands one file to the default mail client through Simple MAPI, so that it opens a new message
 * with the file attached and the subject and body filled in. SendEmailWithAttachment writes one
 * file descriptor into unmanaged memory and points the message at it. It then calls MAPISendMail
 * and frees the descriptor on every path. A non-zero MAPI result and any exception, such as
 * MAPI32.DLL failing to load, are logged as warnings and become false instead of escaping.
 */
using log4net;
using System;
using System.Runtime.InteropServices;

namespace PodpisujWordAddin
{
    /// <summary>
    /// Sends a file by e-mail through Simple MAPI (MAPI32.DLL): the default mail client shows its new message dialog.
    /// </summary>
    public static class MapiEmailHelper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(MapiEmailHelper));

        /// <summary>
        /// MAPI_LOGON_UI lets MAPI show a logon dialog when it needs one, and MAPI_DIALOG makes the
        /// client show the message to the user instead of sending it silently.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int SUCCESS_SUCCESS = 0;

        /// <summary>
        /// The field order and sizes must match the native MapiMessage, because the class is
        /// marshalled by value as that structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string? Subject;
            public string? NoteText;
            public string? MessageType;
            public string? DateReceived;
            public string? ConversationId;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            /// <summary>
            /// A position of -1 tells MAPI not to place the attachment at a spot inside the note
            /// text.
            /// </summary>
            public int Position = -1;
            public string? PathName;
            public string? FileName;
            public IntPtr FileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Opens a new message with the file attached in the mail client. True when the mail client took it.
        /// </summary>
        public static bool SendEmailWithAttachment(string filePath, string fileName, string subject, string body)
        {
            IntPtr files = IntPtr.Zero;
            try
            {
                // MapiMessage.Files must point at native memory, so the descriptor is copied out
                // by hand, and its two strings become unmanaged ANSI copies owned by this block.
                files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                Marshal.StructureToPtr(new MapiFileDesc { PathName = filePath, FileName = fileName }, files, false);

                var message = new MapiMessage { Subject = subject, NoteText = body, FileCount = 1, Files = files };
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                if (result != SUCCESS_SUCCESS)
                {
                    Logger.Warn($"MAPISendMail failed with code {result}.");
                }
                return result == SUCCESS_SUCCESS;
            }
            catch (Exception ex)
            {
                Logger.Warn($"Simple MAPI is not available: {ex.Message}");
                return false;
            }
            finally
            {
                if (files != IntPtr.Zero)
                {
                    // This must run before FreeHGlobal, which releases only the block and not the
                    // ANSI strings that StructureToPtr allocated inside it.
                    Marshal.DestroyStructure(files, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(files);
                }
            }
        }
    }
}
