// Stand-in for the NJG MiniMap kit: keeps what the game sets, draws no map. See README.
using UnityEngine;

namespace NJG
{
	public class UIMiniMapBase : MonoBehaviour
	{
		public static UIMiniMapBase inst;

		public bool isVisible;

		protected void Awake()
		{
			inst = this;
		}
	}

	public class UIWorldMapBase : MonoBehaviour
	{
		public static UIWorldMapBase inst;

		public bool isVisible;

		protected void Awake()
		{
			inst = this;
		}
	}
}

public class UIMiniMap : NJG.UIMiniMapBase
{
	public Transform target;

	public static UIMiniMap instance
	{
		get
		{
			return inst as UIMiniMap;
		}
	}
}

public class NJGMap : MonoBehaviour
{
	public bool useTextureGenerated;

	public void GenerateMap()
	{
	}
}

public class NJGMapItem : MonoBehaviour
{
	public int type;
}
