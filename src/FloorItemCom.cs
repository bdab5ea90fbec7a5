/*
 * A floor tile that flips away when placed. SetAnim must first store a reference transform and a
 * duration, because OnPosition reads both. On the first OnPosition the tile becomes a physics body
 * on the Wall layer and may get a new material. It is then rotated away from the reference,
 * lifted, pushed and shrunk to nothing.
 */
using DG.Tweening;
using UnityEngine;

public class FloorItemCom : NewBaseItemCom
{
    private bool isInit;
    private bool isFinish;

    private float animTime;

    private Transform ManTrans;

    private BoxCollider boxCollider;
    public override void Init()
    {
        if (!isInit)
        {
            isInit = true;
            base.Init();
            itemType = WorkItemState.Floor;
            boxCollider = gameObject.GetComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// Must be called before OnPosition: ManTrans is read there without a check.
    /// </summary>
    public void SetAnim(Transform trans, float time)
    {
        this.ManTrans = trans;
        this.animTime = time;
    }

    public override void OnPosition()
    {
        base.OnPosition();

        // OnPosition can run more than once, but only the first call does the flip;
        // base.OnPosition still runs each time.
        if(isFinish)
            return;
        isFinish = true;

        // The original collider is replaced by a new BoxCollider along with a non-kinematic
        // Rigidbody, so the tile falls under physics.
        Destroy(boxCollider);
        gameObject.layer = LayerMask.NameToLayer("Wall");
        gameObject.AddComponent<Rigidbody>();
        gameObject.AddComponent<BoxCollider>();

        if (Mgr.inst.isInitGame)
        {
            Material _mat = Mgr.assetMgr.LoadFromResource<Material>(eAssetType.Material, "Floor");
            gameObject.GetComponent<MeshRenderer>().material = _mat;
        }


        bool isX = false;
        bool isZ = false;

        if (transform.position.x > ManTrans.position.x)
        {
            isX = true;
        }

        if (transform.position.z > ManTrans.position.z)
        {
            isZ = true;
        }

        // The tilt side depends on where the tile lies compared with the reference. A tile past it
        // on z gets x between -30 and -50, otherwise 30 to 50. A tile past it on x gets y from 0
        // to 20.1 and z from 20 to 40, otherwise the negatives.
        float x = isZ ? UnityEngine.Random.Range(-30f, -50f) : UnityEngine.Random.Range(30f, 50f);
        float y = isX ? UnityEngine.Random.Range(0f, 20.1f) : UnityEngine.Random.Range(0f, -20.1f);
        float z = isX ? UnityEngine.Random.Range(20f, 40f) : UnityEngine.Random.Range(-20f, -40f);
        // With animTime 2, the rotation and a 0.7 lift take 1 s each; then a force of 80 to 89 is
        // applied, and 0.3 s later the tile shrinks to zero over 0.6 s. With animTime 0 or less,
        // only physics moves the tile.
        if (animTime > 0)
        {
            gameObject.transform.DOLocalRotate(new Vector3(x, y, z), animTime * 0.5f, RotateMode.Fast);
            gameObject.transform.DOLocalMoveY(gameObject.transform.localPosition.y + 0.7f, animTime * 0.5f).OnComplete(() =>
            {
                gameObject.GetComponent<Rigidbody>().AddForce((transform.up + ManTrans.forward).normalized * UnityEngine.Random.Range(80, 90), ForceMode.Force);
                SupportBehavior.inst.AddCbAfter(0.3f, () =>
                {
                    gameObject.transform.DOScale(0, 0.6f);
                });
            });
        }
    }
}
