// Stand-in for geniikw's DataRenderer2D WorldLine (not the real library): a line component whose look is state only.
using UnityEngine;

namespace geniikw.DataRenderer2D
{
    public class WorldLine : MonoBehaviour
    {
        public bool isShine;

        /// <summary>Rebuilds the line's mesh in the real library; nothing is drawn here, isShine is the state.</summary>
        public void UpdateGeometry()
        {
        }
    }
}
