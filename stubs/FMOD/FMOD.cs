// Stand-in for the FMOD Studio Unity integration: event instances with a playing/stopped state, buses with mute, one-shots logged.
using System;
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }
}

namespace FMOD.Studio
{
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    // A handle to an instance kept by RuntimeManager; the default handle is invalid.
    public struct EventInstance
    {
        internal int handle;

        public bool isValid() => handle != 0 && FMODUnity.RuntimeManager.instances.ContainsKey(handle);
        public RESULT start() => Set(PLAYBACK_STATE.PLAYING);
        public RESULT stop(STOP_MODE mode) => Set(PLAYBACK_STATE.STOPPED);
        public RESULT release() { if (!isValid()) return RESULT.ERR_INVALID_HANDLE; FMODUnity.RuntimeManager.instances[handle].released = true; return RESULT.OK; }
        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = isValid() ? FMODUnity.RuntimeManager.instances[handle].state : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
        public void clearHandle() { handle = 0; }

        RESULT Set(PLAYBACK_STATE state)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            var i = FMODUnity.RuntimeManager.instances[handle];
            if (i.state != state) UnityEngine.Debug.Log((state == PLAYBACK_STATE.PLAYING ? "event start " : "event stop ") + i.path);
            i.state = state;
            return RESULT.OK;
        }
    }

    public struct Bus
    {
        internal string path;

        public RESULT setMute(bool mute)
        {
            if (FMODUnity.RuntimeManager.IsMuted(path) != mute) UnityEngine.Debug.Log(path + (mute ? " muted" : " unmuted"));
            FMODUnity.RuntimeManager.mutedBuses[path] = mute;
            return RESULT.OK;
        }
        public RESULT stopAllEvents(STOP_MODE mode)
        {
            // Every event sits under the master bus "bus:/"; music events under "bus:/MUSIC".
            foreach (var i in FMODUnity.RuntimeManager.instances.Values)
                if (path == "bus:/" || FMODUnity.RuntimeManager.BusOf(i.path) == path) i.state = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        internal class Instance { public string path; public FMOD.Studio.PLAYBACK_STATE state = FMOD.Studio.PLAYBACK_STATE.STOPPED; public bool released; }
        internal static readonly Dictionary<int, Instance> instances = new Dictionary<int, Instance>();
        internal static readonly Dictionary<string, bool> mutedBuses = new Dictionary<string, bool>();
        static int next = 1;

        /// <summary>One-shots played so far, newest last (path).</summary>
        public static readonly List<string> OneShots = new List<string>();

        static RuntimeManager() { UnityEngine.Host.OnReset += () => { instances.Clear(); mutedBuses.Clear(); OneShots.Clear(); }; }

        // Music events are named "event:/MUSIC/..." or start with "m_"; everything else is a sound effect.
        internal static string BusOf(string path) => path != null && path.ToUpperInvariant().Contains("MUSIC") ? "bus:/MUSIC" : "bus:/SFX";

        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus { path = path };

        public static FMOD.Studio.EventInstance CreateInstance(string path)
        {
            int h = next++;
            instances[h] = new Instance { path = path };
            return new FMOD.Studio.EventInstance { handle = h };
        }

        public static void PlayOneShot(string path, UnityEngine.Vector3 position)
        {
            if (IsMuted(BusOf(path))) return;
            OneShots.Add(path);
            UnityEngine.Debug.Log("sound " + path);
        }

        public static bool IsMuted(string bus) => mutedBuses.TryGetValue(bus, out bool m) && m;

        /// <summary>Paths of the events that are playing now.</summary>
        public static IEnumerable<string> Playing()
        {
            foreach (var i in instances.Values)
                if (!i.released && i.state == FMOD.Studio.PLAYBACK_STATE.PLAYING) yield return i.path;
        }
    }
}
