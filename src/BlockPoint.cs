/*
 * Empty component marking the transform where a block is restored.
 */
using UnityEngine;

public class BlockPoint : MonoBehaviour {

}
