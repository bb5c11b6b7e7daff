// Stand-in for Steamworks.NET (Steamworks): one local user, rich presence kept, no DLC owned, no overlay.
using System.Collections.Generic;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong steamID)
        {
            m_SteamID = steamID;
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct GamepadTextInputDismissed_t
    {
        public bool m_bSubmitted;
    }

    public enum EGamepadTextInputMode
    {
        k_EGamepadTextInputModeNormal = 0
    }

    public enum EGamepadTextInputLineMode
    {
        k_EGamepadTextInputLineModeSingleLine = 0
    }

    public static class SteamUser
    {
        // The same user every run.
        public static CSteamID GetSteamID()
        {
            return new CSteamID(76561197960287930UL);
        }
    }

    public static class SteamApps
    {
        // App IDs of the DLC owned and installed: none, unless a test adds one.
        public static readonly HashSet<uint> InstalledDlc = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return InstalledDlc.Contains(appID.m_AppId);
        }
    }

    public static class SteamFriends
    {
        private static readonly Dictionary<string, string> richPresence = new Dictionary<string, string>();

        public static bool SetRichPresence(string pchKey, string pchValue)
        {
            if (string.IsNullOrEmpty(pchValue))
            {
                richPresence.Remove(pchKey);
            }
            else
            {
                richPresence[pchKey] = pchValue;
            }
            return true;
        }

        public static void ClearRichPresence()
        {
            richPresence.Clear();
        }
    }

    public static class SteamUtils
    {
        // No Big Picture overlay runs here, so the gamepad keyboard never opens.
        public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
        {
            return false;
        }

        public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
        {
            pchText = string.Empty;
            return false;
        }

        public static bool DismissFloatingGamepadTextInput()
        {
            return false;
        }
    }

    // Steam posts no callbacks here: the handler is kept, never called.
    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func)
        {
            this.func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            return new Callback<T>(func);
        }
    }
}
