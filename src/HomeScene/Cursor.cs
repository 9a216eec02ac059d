/*
 * Shows or hides a cursor object and reparents it under a fixed default Transform. Init starts it
 * hidden.
 */
using UnityEngine;

namespace HomeScene
{
    public class Cursor : MonoBehaviour
    {
        [SerializeField]
        private Transform defaultParent = null;

        public void Init()
        {
            SetActive(false);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void ResetParent()
        {
            // SetParent's default keeps the world position, so the cursor does not jump when it is
            // reparented.
            transform.SetParent(defaultParent);
        }
    }
}
