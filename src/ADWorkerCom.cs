/*
 * Walks a worker into place when an ad-reward event arrives. OnADLogo copies the world positions
 * of EnterTrans's children into a path; if the current world's ad model says the worker has not
 * arrived, it starts the run animation, puts the worker on the first point and tweens it along a
 * Catmull-Rom curve for moveTime seconds. When the tween ends it stops the run animation and turns
 * the worker back to zero local rotation. Otherwise the worker is placed on the last point at
 * once.
 */
using UnityEngine;
using DG.Tweening;

    public class ADWorkerCom : MonoBehaviour
    {
        public Transform EnterTrans;
        private Vector3[] enterPoints;
        public bool canLogo;
        public GameObject LastObject()
        {
            // Throws if EnterTrans has no children.
            return EnterTrans.GetChild(EnterTrans.childCount - 1).gameObject;
        }

        public void OnADLogo(object[] args)
        {
            canLogo = true;
            enterPoints = new Vector3[EnterTrans.childCount];
            for (int i = 0; i < EnterTrans.childCount; i++)
            {
                enterPoints[i] = EnterTrans.GetChild(i).position;
            }
            if (!DataStatic.player.GetCurrentWorld().adRewardModel.GetADWorkerArrive())
            {
               
                this.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 1f);
                // Sets moveTime back to 4.5 on every call, before the tween reads it.
                moveTime = 4.5F;
                this.transform.position = enterPoints[0];
                transform.DOPath(enterPoints, moveTime, PathType.CatmullRom, PathMode.Full3D, 10).SetLookAt(0.0f).OnComplete(() =>
                {
                    this.GetComponent<PlayerAnimCom>().SetFloat(eAnimType.run.ToString(), 0f);
                    transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f).OnComplete(() =>
                    {
                        
                    });
                });
            }
            else
            {
                this.transform.position = enterPoints[EnterTrans.childCount - 1];
            }



        }

        public float moveTime = 4.5f;
    }
