// Stand-in for System.EnterpriseServices.Internal.Publish, whose constructor throws under Mono:
// the global assembly cache calls Lifextender makes. The cache is a folder, "assembly" in the
// common application data folder, from which the Media Center host stand-in loads the add-in.
using System.IO;

namespace System.EnterpriseServices.Internal
{
    public class Publish
    {
        public static string CacheDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "assembly"); }
        }

        public void GacInstall(string assemblyPath)
        {
            Directory.CreateDirectory(CacheDirectory);
            File.Copy(assemblyPath, Path.Combine(CacheDirectory, Path.GetFileName(assemblyPath)), true);
        }

        public void GacRemove(string assemblyPath)
        {
            File.Delete(Path.Combine(CacheDirectory, Path.GetFileName(assemblyPath)));
        }

        /// <summary>The path of the cached assembly, or null when it is not in the cache.</summary>
        public void GetAssemblyNameForCache(string fileName, out string cachePath)
        {
            cachePath = Path.Combine(CacheDirectory, fileName);
            if (!File.Exists(cachePath)) { cachePath = null; }
        }
    }
}
