/*
 * Declares P/Invoke bindings to the native discord-rpc library, plus the structs handed to it for
 * a rich presence update. Callers fill a RichPresence and pass it by reference to
 * Discord_UpdatePresence.
 */
using System;
using System.Runtime.InteropServices;

namespace Launcher
{
    public static class DiscordRpc
    {
        private const string DllName = "discord-rpc.dll";

        /// <summary>
        /// Every import uses the cdecl calling convention, so the caller clears the arguments off
        /// the stack after each call.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_Initialize(string applicationId, IntPtr handlers, bool autoRegister, string optionalSteamId);

        /// <summary>
        /// Passed by reference, so native code receives a pointer to a marshalled copy laid out as
        /// below.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_UpdatePresence(ref RichPresence presence);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_Shutdown();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Discord_RunCallbacks();

        /// <summary>
        /// Sequential layout keeps declared order; reordering or inserting a field shifts every
        /// offset the native side reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct RichPresence
        {
            public string state;
            public string details;
            public long startTimestamp;
            public long endTimestamp;
            public string largeImageKey;
            public string largeImageText;
            public string smallImageKey;
            public string smallImageText;
            public string partyId;
            public int partySize;
            public int partyMax;
            public string matchSecret;
            public string joinSecret;
            public string spectateSecret;
            public int instance;

            /// <summary>
            /// Marshalled inline as exactly two Button structs, not as a pointer to an array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Button[] buttons;
        }

        /// <summary>
        /// Both strings are marshalled as ANSI character pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Button
        {
            public string label;
            public string url;
        }

    }
}
