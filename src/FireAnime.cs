/*
 * Cycles an Image through a sprite array on a fixed timer, looping from the last sprite back to
 * the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireAnime : MonoBehaviour {

    public Image Fire;
    public Sprite[] AllFire;
    int m_Index;
    int IndexLimit;

    public float ChangeTime;
    float m_Time;

	void Start () {
        m_Index = 0;
        m_Time = ChangeTime;
        if (AllFire != null)
        {
            IndexLimit = AllFire.Length-1;
        }
	}
	

	void Update () {
        m_Time -= Time.deltaTime;
        if (m_Time < 0)
        {
            // The index wraps past the last slot: with three sprites IndexLimit is 2, so the order
            // runs 1, 2, 0, 1, and a null slot shows sprite 0 instead.
            m_Index = m_Index + 1 > IndexLimit ? 0 : m_Index + 1;

            if (AllFire[m_Index] != null)
            {
                Fire.sprite = AllFire[m_Index];
            }
            else
            {
                Fire.sprite = AllFire[0];
            }

            m_Time = ChangeTime;
        }
	}




}
