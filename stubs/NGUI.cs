// Stand-in for NGUI (the UI kit the scripts are written against): a small working replacement of
// the widgets, grid, panels, tween and buttons that the scripts use, and of its camera's tap.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 20;

	private GameObject m_goAnchor;

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public void SetAnchor(GameObject go)
	{
		m_goAnchor = go;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int lineWidth;

	// Each character is half as wide as the label is high.
	public void AssumeNaturalSize()
	{
		lineWidth = text.Length * height / 2;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100.0f;
	public bool repositionNow;

	void Update()
	{
		if(repositionNow)
			Reposition();
	}

	/// <summary>
	/// Lays the active children, sorted by name, down a column cellHeight apart.
	/// </summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> lpChild = new List<Transform>();
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).gameObject.activeSelf)
				lpChild.Add(transform.GetChild(i));
		}
		lpChild = lpChild.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		for(int i = 0; i < lpChild.Count; i++)
			lpChild[i].localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab under parent, at local position zero and scale one, on the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1.0f;

	private float m_fTime;

	void Update()
	{
		m_fTime += Time.deltaTime;
		float fRate = duration > 0 ? Math.Min(1.0f, m_fTime / duration) : 1.0f;
		transform.localPosition = from + (to - from) * fRate;
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private Callback m_pCallback;

	public EventDelegate(Callback call)
	{
		m_pCallback = call;
	}

	public void Execute()
	{
		m_pCallback();
	}
}

// Runs the methods the scene wires to its onClick list when it is clicked.
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if(!enabled)
			return;
		foreach(EventDelegate d in onClick.ToList())
			d.Execute();
	}
}

// The host's part of NGUI's camera: a tap on an object.
public static class UICamera
{
	public static void Tap(GameObject go)
	{
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
	}
}
