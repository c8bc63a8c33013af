/*
 * Shows the required MeshRenderer only during one window of a looping timeline. The timer advances
 * by frame time and wraps by TotalAnimationTime, and the renderer is enabled while StartTime <=
 * timer < StartTime + Duration.
 */
using UnityEngine;

namespace Tiled2Unity
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TileAnimator : MonoBehaviour
    {
        private float timer;
        private MeshRenderer meshRenderer;

        public float StartTime = -1;
        public float Duration = -1;
        public float TotalAnimationTime = -1;

        void Awake()
        {
            this.meshRenderer = this.GetComponent<MeshRenderer>();
        }

        void Start()
        {
            this.timer = 0.0f;
        }

        void Update()
        {
            this.timer += Time.deltaTime;
            while (this.TotalAnimationTime > 0 && this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            // With the -1 defaults the window is empty, so the renderer stays off.
            this.meshRenderer.enabled = ((this.timer >= this.StartTime) && (this.timer < (this.StartTime + this.Duration)));
        }
    }
}
