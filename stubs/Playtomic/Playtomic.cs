// A plain stand-in for the Playtomic analytics service, which is not rebuilt: it takes the calls
// the scripts make and sends nothing.
public static class Playtomic
{
    public static void Initialize(int swfid, string guid, string apikey) { }

    public static class Log
    {
        public static void View() { }
        public static void Play() { }
        public static void Freeze() { }
        public static void UnFreeze() { }
        public static void ForceSend() { }
        public static void LevelCounterMetric(string name, int level) { }
        public static void LevelCounterMetric(string name, int level, bool unique) { }
    }
}
