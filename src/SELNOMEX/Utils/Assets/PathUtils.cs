/*
 * Converts between absolute paths and project paths that begin with Assets. With dataPath
 * /Proj/Assets, GetFullPath maps both Assets/a.xml and a.xml to /Proj/Assets/a.xml. GetLocalPath
 * maps /Proj/Assets/Sub/a.xml to Assets/Sub/a.xml, where the +1 drops the separator after
 * dataPath.
 */
using UnityEngine;

using System.IO;

namespace SELNOMEX.Utils.Assets
{
	public static class PathUtils
	{
		private const string ASSETS = "Assets";

		public static string GetFullPath(string path)
		{
			if(path.StartsWith(Application.dataPath))
			    return path;
			else if (path.StartsWith(ASSETS))
			    return Path.Combine(Directory.GetParent(Application.dataPath).FullName, path);
			else
			    return Path.Combine(Application.dataPath, path);
		}

        public static string GetLocalPath(string path)
        {
            if (path.StartsWith(Application.dataPath))
			    return Path.Combine(ASSETS, path.Remove(0, Application.dataPath.Length + 1));
			else if (path.StartsWith(ASSETS))
			    return path;
			else
			    return Path.Combine(ASSETS, path);
        }
    }
}
