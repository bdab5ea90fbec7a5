/*
 * Base class for a UI screen that wraps its GameObject. It keeps a sort order that is copied onto
 * the root Canvas when one exists, and Close runs the onDestroy callback before it destroys the
 * GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace PririTo
{
    public class UIObject
    {
        private int currentSortLayer = -1;
        public int forceDepth = -1;
        public GameObject m_go;
        public bool isSystemUI;
        
        public virtual int GetCurrentSortLayer()
        {
            return currentSortLayer;
        }

        /// <summary>
        /// The value is stored even when m_go is unset or has no Canvas; it is applied only to a
        /// Canvas that is present at the time of the call.
        /// </summary>
        public void SetCurrentSortLayer(int l)
        {
            currentSortLayer = l;
            if (m_go != null && m_go.GetComponent<Canvas>() != null)
            {
                m_go.GetComponent<Canvas>().sortingOrder = currentSortLayer;
            }
        }


        public System.Action onDestroy;
        public bool neediOSScreenFix;

        public virtual void Init()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void Close()
        {
            if (onDestroy != null)
            {
                onDestroy();
            }
            Object.Destroy(m_go);
        }
    }
}
