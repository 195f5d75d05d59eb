/*
 * Caches the Animator and Button on the same GameObject at Start so that EnableThisAnimator can
 * switch both back on together.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimtorEnable : MonoBehaviour {

    Animator m_Animator;
    Button m_Button;
    void Start()
    {
        m_Animator = this.gameObject.GetComponent<Animator>();
        m_Button = this.gameObject.GetComponent<Button>();
    }

    public void EnableThisAnimator()
    {
        m_Animator.enabled = true;
        m_Button.enabled = true;
    }
}
