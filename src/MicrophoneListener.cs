/*
 * Scene component SoundTest keeps a reference to; it has no members of its own.
 */
using UnityEngine;

public class MicrophoneListener : MonoBehaviour
{
}
