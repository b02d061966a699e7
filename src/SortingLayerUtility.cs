/*
 * Applies the chosen sorting layer and order to this object's TextMeshPro at Start, and whenever
 * the object is drawn selected in the editor.
 */
using UnityEngine;

public class SortingLayerUtility : MonoBehaviour
{
	[UnityEditorHelper.SortingLayer]
	public int layerId;
	public int layerOrder = 100;

	public void SetSortingLayer()
	{
		GetComponent<TMPro.TextMeshPro>().sortingLayerID = layerId;
		GetComponent<TMPro.TextMeshPro>().sortingOrder = layerOrder;
	}

	private void OnDrawGizmosSelected()
	{
		SetSortingLayer();
	}

	void Start()
	{
		SetSortingLayer();
	}
}
