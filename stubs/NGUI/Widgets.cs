// Stands in for the NGUI UI kit's widgets, panels and layout; a small replacement, not the real thing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITiledSprite : UISprite {}

public class UIPanel : MonoBehaviour {}

public class UIRoot : MonoBehaviour
{
	// Height in virtual pixels the UI is laid out for.
	public int manualHeight = 800;
}

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStart;
	bool mHasStart;

	void Awake ()
	{
		mStart = transform.localPosition;
		mHasStart = true;
	}

	// Scrolls back to where the panel started.
	public void ResetPosition ()
	{
		if (mHasStart) transform.localPosition = mStart;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Children in name order, one cell apart: rightwards when horizontal, downwards when vertical.
	public void Reposition ()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) list.Add(transform.GetChild(i));
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < list.Count; ++i)
		{
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(i * cellWidth, 0f, z) : new Vector3(0f, -i * cellHeight, z);
		}
	}
}
