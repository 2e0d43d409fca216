// Stand-in for the Steam client (Steamworks.NET: SteamUtils, Callback<T>, GameOverlayActivated_t): a local client
// that is always running unless a test turns it off; the start posts callbacks with Callback<T>.Fire.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    internal static class SteamClient
    {
        internal static bool Running = true;
    }

    public static class SteamUtils
    {
        // The Steam client on a Steam Deck starts games with SteamDeck=1 in their environment.
        public static bool IsSteamRunningOnSteamDeck() => Environment.GetEnvironmentVariable("SteamDeck") == "1";
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> s_Registered = new List<Callback<T>>();

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            s_Registered.Add(callback);
            return callback;
        }

        // The client posting this callback: every registered handler gets it.
        internal static void Fire(T value)
        {
            foreach (Callback<T> callback in s_Registered.ToArray())
            {
                try
                {
                    callback.m_Func(value);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }

        internal static void Clear() => s_Registered.Clear();
    }
}
