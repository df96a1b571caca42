// A stand-in for the Unity advert service, written from the scripts' calls: there is no network and
// no advert is shown; it keeps the placements asked for, for the host to read.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>For the host: the placements shown since it last cleared this.</summary>
        public static readonly List<string> shown = new List<string>();

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId) => shown.Add(placementId);

        public static class Banner
        {
            public static void Show(string placementId) => shown.Add(placementId);
        }
    }
}
