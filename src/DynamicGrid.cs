/*
 * Resizes the grid cells every frame so that col columns and row rows fill the RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class DynamicGrid : MonoBehaviour
{
	public int col;
	public int row;

	// Update is called once per frame
	void Update()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		var glg = GetComponent<GridLayoutGroup>();
		var spacing = glg.spacing;
		var paddingW = 0;

		// Below 1920 pixels wide, spacing becomes one fifth of the shortfall (1280 wide gives
		// 128), and 100 units of width are kept as padding.
		if (Screen.width < 1920f)
		{
			spacing.x = Mathf.Abs(1920 - Screen.width) / 5;
			spacing.y = spacing.x;
			glg.spacing = spacing;
			paddingW = 100;
		}

		glg.cellSize = new Vector2((rectTransform.rect.width - (col - 1) * spacing.x - paddingW) / col,
					   (rectTransform.rect.height - (row - 1) * spacing.y) / row);
	}
}
