/*
 * Asset that maps each wall collision type to a colour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GGJ/ColorConfig", fileName = "ColorConfig", order = 1)]
public class WallColorConfig : ScriptableObject
{
	[System.Serializable]
	public class ColorPair
	{
		public Color color;
		public WallCollision.CollisionType type;
	}

	public ColorPair[] colors;
	public Color GetColor(WallCollision.CollisionType type)
	{
		// The first pair whose type matches wins. If none match, an error is logged and white is
		// returned.
		foreach(ColorPair c in colors)
		{
			if(c.type == type)
			{
				return c.color;
			}
		}
		Debug.LogError(string.Format("No color found with type {0}", type));
		return Color.white;
	}
}
