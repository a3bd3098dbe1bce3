/*
 * Exposes the executing assembly's version as text, read once when the type initializes.
 */
namespace WindowsFormsApplication1
{
    public static class ThisProgramConfig
    {
        public static string version { get; }
        = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
