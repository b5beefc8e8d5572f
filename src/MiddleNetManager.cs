/*
 * When a collider enters this trigger, plays the net-hit audience clip and calls HitTheNet on the
 * entering object's BallMoveController.
 */
using UnityEngine;

public class MiddleNetManager : MonoBehaviour {


    private AudioManager _AudioManager;
    private void Start()
    {
        _AudioManager = AudioManager.Instance;
    }
    public void OnTriggerEnter(Collider other)
    {
        _AudioManager.PlayAudienceAudio(E_AudioClip_Audience.TennisCrapNet, 1); 
        other.GetComponent<BallMoveController>().HitTheNet();

    }
}
