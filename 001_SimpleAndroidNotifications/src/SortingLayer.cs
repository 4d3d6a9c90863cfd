/*
 * Applies the serialized sorting layer name and order to every Renderer on this object. Awake does
 * this at load time and OnValidate does it on inspector edits; both run in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent (typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{

	[SerializeField, SortingLayerAttribute]
	private string layerName="Default";

	[SerializeField]
	private int orderInLayer;

	private Renderer _renderer;

	void Awake ()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	void OnValidate ()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName {
		get { return layerName; }
		// The setter, not only the field, carries the value to the renderers, so changes made from
		// code show at once.
		set {
			layerName = value;
			foreach (Renderer _renderer in GetComponents<Renderer>()) {
				_renderer.sortingLayerName = layerName;
			}
		}
	}

	public int OrderInLayer {
		get { return orderInLayer; }
		set {
			orderInLayer = value;
			foreach (Renderer _renderer in GetComponents<Renderer>()) {
				_renderer.sortingOrder = orderInLayer;
			}
		}
	}

}

class SortingLayerAttribute : PropertyAttribute
{
}
