namespace IxreLix
{
    // Other versions' names for the project's own string decoder, Licensing.Decode.
    static class zzb1z { public static string zz1af4zz(string s) { return Licensing.Decode(s); } }
    static class zzb7z { public static string zz1af4zz(string s) { return Licensing.Decode(s); } }
    static class zzcfz { public static string zz1af4zz(string s) { return Licensing.Decode(s); } }
    static class Evaluator { public static string decode(string s) { return Licensing.Decode(s); } }
}
