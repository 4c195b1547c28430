// Stand-in for the two NGUI widgets that this game uses: they hold what NGUI would draw, and the
// start prints it.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
	public Color color = new Color(1, 1, 1, 1);
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}
