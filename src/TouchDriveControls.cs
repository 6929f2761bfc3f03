/*
 * Turns the first touch on screen into a shared static acceleration value and dims or highlights
 * the accelerator and brake textures to show which one is pressed. Each frame with a touch steps
 * the value up or down or resets it to zero, and GetAceleration gives other code a truncated
 * whole-number reading.
 */
using UnityEngine;

[System.Serializable]
public class TouchDriveControls : MonoBehaviour
{
    [System.NonSerialized]
    public static float ACELERACION = 0.5f;
    private GUITexture acelerador;
    private GUITexture freno;
    
    public virtual void Start()
    {
        acelerador = (GUITexture)GameObject.Find("Acelerador").GetComponent(typeof(GUITexture));
        freno = (GUITexture)GameObject.Find("Freno").GetComponent(typeof(GUITexture));
    }

    public virtual void Update()
    {
        // With no touch the value is left as it was.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];


            // The bottom-right quadrant accelerates; the brake branch checks only for the left
            // half, so any other touch, including the top-right or an ended or cancelled touch,
            // falls to the reset.
            if (((touch.phase == TouchPhase.Began && touch.position.x > Screen.width / 2 && touch.position.y < Screen.height / 2) || 
                (touch.phase == TouchPhase.Moved && touch.position.x > Screen.width / 2 && touch.position.y < Screen.height / 2) || 
                (touch.phase == TouchPhase.Stationary && touch.position.x > Screen.width / 2 && touch.position.y < Screen.height / 2)))
            {
                this.Acelerar();
                Color actualAcelerador = acelerador.color;
                actualAcelerador.a = 0.4F;
                acelerador.color = actualAcelerador;

                Color actualFreno = freno.color;
                actualFreno.a = 0.2F;
                freno.color = actualFreno;

            }
            else if ((touch.phase == TouchPhase.Began && touch.position.x < Screen.width/2) ||
                     (touch.phase == TouchPhase.Moved && touch.position.x < Screen.width/2) ||
                     (touch.phase == TouchPhase.Stationary && touch.position.x < Screen.width/2))
            {
                this.Frenar();
                Color actualAcelerador = acelerador.color;
                actualAcelerador.a = 0.2F;
                acelerador.color = actualAcelerador;

                Color actualFreno = freno.color;
                actualFreno.a = 0.4F;
                freno.color = actualFreno;
            }
            else
            {
                ACELERACION = 0;
                Color actualAcelerador = acelerador.color;
                actualAcelerador.a = 0.2F;
                acelerador.color = actualAcelerador;

                Color actualFreno = freno.color;
                actualFreno.a = 0.2F;
                freno.color = actualFreno;
            }
        }
    }

    public virtual void Acelerar()
    {
      // The limit is checked before stepping by 0.1, so the value stops at the first step that
      // reaches 1 or more.
      if(ACELERACION < 1)
        ACELERACION += 0.1f;
    }
    public virtual void Frenar()
    {
      if(ACELERACION > -1)
        ACELERACION -= 0.1f;
    }

    public static int GetAceleration()
    {
      // The cast truncates toward zero: 0.9 gives 0 and -0.5 gives 0, and only a value of at least
      // 1 or at most -1 gives 1 or -1.
      return (int)ACELERACION;
    }
}
