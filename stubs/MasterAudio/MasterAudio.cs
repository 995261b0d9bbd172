// Stand-in for DarkTonic.MasterAudio (outside code). No sound device: it keeps which sounds play
// (by sound group, variation, transform and bus) until they are stopped, and the custom events fired.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public class PlayingSound
        {
            public string SoundGroup;
            public string Variation;
            public Transform Source;
            public string Bus;
        }

        public static readonly List<PlayingSound> Playing = new List<PlayingSound>();
        public static readonly List<string> FiredCustomEvents = new List<string>();
        // The bus each sound group is routed to, as the scene's MasterAudio object would set it up.
        public static readonly Dictionary<string, string> SoundGroupBuses = new Dictionary<string, string>();

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Play(sType, variationName, null);
        }

        public static void PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null,
            float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Play(sType, variationName, sourceTrans);
        }

        public static void StopSoundGroupOfTransform(Transform trans, string sType)
        {
            Playing.RemoveAll(p => p.SoundGroup == sType && p.Source == trans);
        }

        public static void StopAllOfSound(string sType)
        {
            Playing.RemoveAll(p => p.SoundGroup == sType);
        }

        public static void StopBus(string busName)
        {
            Playing.RemoveAll(p => p.Bus == busName);
        }

        public static void FireCustomEvent(string customEventName, Transform eventOrigin, bool logDupe = true)
        {
            FiredCustomEvents.Add(customEventName);
        }

        // Clips have no length here, so a sound plays until stopped; one already playing is not started twice.
        static void Play(string group, string variation, Transform source)
        {
            if (Playing.Exists(p => p.SoundGroup == group && p.Variation == variation && p.Source == source))
                return;
            SoundGroupBuses.TryGetValue(group, out string bus);
            Playing.Add(new PlayingSound { SoundGroup = group, Variation = variation, Source = source, Bus = bus });
        }
    }
}
