/*
 * The player of the renovation levels. Their controllers (BaseGameController, TestGameController)
 * and CameraFollow only find it and show, hide or follow its GameObject; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
}
