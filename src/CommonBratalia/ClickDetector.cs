/*
 * A UI graphic that draws no vertices, so it can take raycasts without showing anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommonBratalia
{
    public class ClickDetector : UnityEngine.UI.Graphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
