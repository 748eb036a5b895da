/*
 * Lists the mail clients registered under the registry key and opens a compose window of a chosen
 * client with files attached, through that client's MAPISendMail export, which is loaded at run
 * time. Send reads the DLLPath value under the same key that GetEmailNameCollection enumerates, so
 * a name from that list can be passed straight in. The file descriptors are marshaled into one
 * unmanaged block, which MapiMessage points at during the call and which is freed afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Mail clients registered on the machine (HKLM\SOFTWARE\Clients\Mail) and a new mail with
    /// attachments through the chosen client's Simple MAPI.
    /// </summary>
    public static class EmailHelper
    {
        private const string MailClientsKey = @"SOFTWARE\Clients\Mail";
        /// <summary>
        /// Send combines these: MAPI_LOGON_UI lets the client prompt for a logon, and MAPI_DIALOG
        /// shows the message to the user instead of sending it at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;

        /// <summary>
        /// Field order and types follow Simple MAPI's MapiMessage; as a class it is passed by
        /// reference, so the call receives a pointer to a marshaled copy.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            /// <summary>
            /// -1 tells MAPI not to place the attachment inside the note text.
            /// </summary>
            public int position = -1;
            public string path;
            public string name;
            public IntPtr type;
        }

        /// <summary>
        /// StdCall here, unlike the camera SDK callbacks, because MAPI exports use the WINAPI
        /// convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private delegate int MAPISendMailProc(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        /// <summary>
        /// Names of the registered mail clients; empty when there are none.
        /// </summary>
        public static List<string> GetEmailNameCollection()
        {
            var names = new List<string>();
            using (RegistryKey clients = Registry.LocalMachine.OpenSubKey(MailClientsKey))
            {
                if (clients != null)
                {
                    names.AddRange(clients.GetSubKeyNames());
                }
            }
            return names;
        }

        /// <summary>
        /// Opens a new mail of client emailName with the files attached, for the user to address
        /// and send. A client without its own MAPI DLL goes through mapi32.dll (the default
        /// client). Returns the MAPI result, 0 for success.
        /// </summary>
        public static int Send(string emailName, List<string> files)
        {
            string dllPath = null;
            using (RegistryKey client = Registry.LocalMachine.OpenSubKey(MailClientsKey + "\\" + emailName))
            {
                // A missing key or value leaves null, which selects mapi32.dll; the value may hold
                // %variables%, so it is expanded before loading.
                dllPath = client?.GetValue("DLLPath") as string;
            }
            IntPtr module = LoadLibrary(string.IsNullOrEmpty(dllPath) ? "mapi32.dll" : Environment.ExpandEnvironmentVariables(dllPath));
            IntPtr proc = module == IntPtr.Zero ? IntPtr.Zero : GetProcAddress(module, "MAPISendMail");
            if (proc == IntPtr.Zero)
            {
                return -1;
            }
            var sendMail = (MAPISendMailProc)Marshal.GetDelegateForFunctionPointer(proc, typeof(MAPISendMailProc));

            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            // At least one element is allocated, so FreeHGlobal gets a valid block even with no
            // files; three files of size s take 3*s bytes, back to back.
            IntPtr fileArray = Marshal.AllocHGlobal(size * Math.Max(files.Count, 1));
            try
            {
                for (int i = 0; i < files.Count; i++)
                {
                    var desc = new MapiFileDesc { path = files[i], name = Path.GetFileName(files[i]) };
                    // fDeleteOld is false because the new memory holds no strings yet.
                    Marshal.StructureToPtr(desc, fileArray + i * size, false);
                }
                var message = new MapiMessage { fileCount = files.Count, files = files.Count > 0 ? fileArray : IntPtr.Zero };
                return sendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                // DestroyStructure frees the ANSI strings that StructureToPtr allocated for path
                // and name; the block itself is freed after them.
                for (int i = 0; i < files.Count; i++)
                {
                    Marshal.DestroyStructure(fileArray + i * size, typeof(MapiFileDesc));
                }
                Marshal.FreeHGlobal(fileArray);
            }
        }
    }
}
