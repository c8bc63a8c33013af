/*
 * Tints the attached MeshRenderer through a MaterialPropertyBlock whose _Color is white with alpha
 * Opacity. The block is reapplied on Awake and on every inspector edit, and ExecuteInEditMode
 * makes this run in the editor too.
 */
using UnityEngine;

namespace Tiled2Unity
{
    [ExecuteInEditMode]
    public class GPUInstancing : MonoBehaviour
    {
        [Range(0f, 1f)]
        public float Opacity = 1f;

        void Awake()
        {
            SetPropertyBlock();
        }

        void OnValidate()
        {
            SetPropertyBlock();
        }

        void SetPropertyBlock()
        {
            var meshRenderer = gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                MaterialPropertyBlock Prop = new MaterialPropertyBlock();
                Prop.SetColor("_Color", new Color(1f, 1f, 1f, this.Opacity));
                meshRenderer.SetPropertyBlock(Prop);
            }
        }
    }
}
