/*
 * Plays a short dance on this object's graphics. Each activation with a live target starts a
 * coroutine that plays the music and flips the facing between x positions +99 and -99 every 0.3
 * seconds until duration has passed. It stops the music one second after that.
 */
using System.Collections;
using UnityEngine;

public class SirenLittleDance : EffectBase 
{
    
    
    [SerializeField] float duration = 3;
    [SerializeField] AudioSource music;
    Coroutine littleDanceCoroutine;

    GraphicsContainer graphicsContainer;
    
    void Awake() {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
        
    }
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        
        littleDanceCoroutine = StartCoroutine(LittleDance());
        
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

    IEnumerator LittleDance() {

        // StartCoroutine runs this body up to its first yield before Activate assigns the field.
        // The field therefore still holds the previous run here, and stopping it makes a new
        // activation restart the dance.
        if(littleDanceCoroutine is not null) StopCoroutine(littleDanceCoroutine); 

        // Starts on the side opposite the current facing: a looking side of 1 gives -99, and the
        // sign flips after each look.
        var lookDir = 99 * graphicsContainer.GetLookingSide() * -1;
        float timer = duration + Time.time;
        
        music.Play();
        music.volume = AudioVolumes.EffectVolume;

        // The do-while flips at least once. With duration 3 and 0.3 s steps it flips roughly ten
        // times.
        do
        {
            yield return new WaitForSeconds(0.3f);

            graphicsContainer.LookAt(new Vector3(lookDir, 0), true);
            lookDir *= -1;

        }
        while(timer > Time.time);
        
        yield return new WaitForSeconds(1f);

        
        music.Stop();
    }

}
