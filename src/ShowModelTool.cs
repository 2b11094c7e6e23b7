/*
 * An empty MonoBehaviour, so attaching it adds no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;


public class ShowModelTool : MonoBehaviour
{
}
