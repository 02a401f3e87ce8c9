using UnityEngine;
using System.IO;
using System.Xml.Linq;

/// <summary>
/// Reads and writes the start settings files: under StreamingAssets, or under a path in the data
/// folder.
/// </summary>
public class STL_FileManager {
	private static STL_FileManager instance;
	private string folder = string.Empty;

	public void Initialize(bool useStreamingAssets, string path) {
		folder = useStreamingAssets ? Application.streamingAssetsPath : Path.Combine(Application.dataPath, path);
	}

	public bool CheckFile(string fileName) {
		return File.Exists(Path.Combine(folder, fileName));
	}

	public void DeleteFile(string fileName) {
		File.Delete(Path.Combine(folder, fileName));
	}

	public void CreateXMLFile(string subFolder, string fileName, string extension, string data) {
		string dir = Path.Combine(folder, subFolder);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, fileName + "." + extension), data);
	}

	/// <summary>
	/// The root element holds one element per group; each group takes its count of the names, with
	/// their values, in order.
	/// </summary>
	public string BuildXMLData(string root, string[] groups, int[] counts, string[] names, string[] values) {
		XElement rootElement = new XElement(root);
		int n = 0;
		for (int g = 0; g < groups.Length; g++) {
			XElement group = new XElement(groups[g]);
			for (int i = 0; i < counts[g]; i++, n++)
				group.Add(new XElement(names[n], values[n]));
			rootElement.Add(group);
		}
		return new XDocument(new XDeclaration("1.0", "utf-8", null), rootElement).Declaration + "\n" + rootElement;
	}

	public static STL_FileManager Instance {
		get {
			if (instance == null) {
				instance = new STL_FileManager();
			}
			return instance;
		}
	}
}
