/*
 * Publishes itself through a static field and, on Start, splits the assigned text asset into
 * lines.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Collections.Generic;

public class DataLoader : MonoBehaviour {

	public static DataLoader dataLoader;

	public List<string> data;
	public TextAsset dataText;

	// Use this for initialization
	void Start () {
		dataLoader = this;

		StringReader reader = new StringReader (dataText.text);

		// Splitting on '\n' alone leaves any '\r' from CRLF text on each entry.
		data = reader.ReadToEnd().Split('\n').ToList ();
		
		reader.Close ();
	}
}
