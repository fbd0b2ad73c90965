/*
 * A Graphic that draws no geometry, giving an invisible area that can still take raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.UI
{
    public class GraphicCast : Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            vh.Clear();
        }
    }
}
