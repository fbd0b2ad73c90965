/*
 * Applies a chosen sorting layer and order to every Renderer on the object, both in edit mode and
 * at runtime. Awake and OnValidate push the serialized values through the properties, so inspector
 * edits take effect immediately. Setting either property at runtime updates all renderers.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class SortingLayer : MonoBehaviour
{
    [SerializeField, SortingLayer]
    private string layerName = "Default";

    [SerializeField]
    private int orderInLayer;

    private Renderer _renderer;

    private void Awake()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    private void OnValidate()
    {
        LayerName = layerName;
        OrderInLayer = orderInLayer;
    }

    public string LayerName
    {
        get { return layerName; }
        set
        {
            layerName = value;
            foreach (var renderer in GetComponents<Renderer>())
            {
                renderer.sortingLayerName = layerName;
            }
        }
    }

    public int OrderInLayer
    {
        get { return orderInLayer; }
        set
        {
            orderInLayer = value;
            foreach (var renderer in GetComponents<Renderer>())
            {
                renderer.sortingOrder = orderInLayer;
            }
        }
    }
}

/// <summary>
/// Marker placed on layerName, and it declares no members.
/// </summary>
class SortingLayerAttribute : PropertyAttribute
{
}
