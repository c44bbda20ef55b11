using UnityEngine;

public class PlayAnimationSound : StateMachineBehaviour
{
    private AudioSource source;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Gets the audio source component from the animator
        source = animator.GetComponent<AudioSource>();

        // Plays every time the state is entered. The animator's object must carry an AudioSource.
        source.Play();
    }
}
