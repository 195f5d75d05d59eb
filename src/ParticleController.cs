/*
 * Owns the particle effects under ParticleManager, hides them at Awake and shows one at a time,
 * chosen by GameObject name. EnableParticleByName switches off the previous effect and points the
 * new one's first source transform at the given target. It also records that effect so
 * OnOpenshopuiParticleSwitch can hide or show it while the store is open.
 */
using UnityEngine;
using System.Collections.Generic;
using ParticlePlayground;

public class ParticleController : MonoBehaviour {



    public GameObject ParticleManager;
    public PlaygroundParticlesC[] Particles;

    public List<GameObject> allParticles = new List<GameObject>();


    void Awake()
    {

        // Without the includeInactive argument, only components on active objects are collected.
        Particles = ParticleManager.transform.GetComponentsInChildren<PlaygroundParticlesC>();

        for (int i = 0; i < Particles.Length;i++ )
        {
            allParticles.Add(Particles[i].gameObject);

        }

        // Objects in DonotHide are removed from the list, so they stay visible and can never be
        // picked by name.
        if (EnableNotHideParticle)
        {
            foreach (var obj in DonotHide)
            {
                allParticles.Remove(obj);
            }
        }


        foreach (var item in allParticles)
        {
            item.SetActive(false);
        }
      

    }
   

  

    public bool EnableNotHideParticle = false;
    public GameObject[] DonotHide;


    private Transform TargetPos;
    public string tempName = string.Empty;
    private GameObject NowEnableParticle;

    public void OnOpenshopuiParticleSwitch(bool turnOn)
    {
        if (NowEnableParticle == null){return;}
        NowEnableParticle.SetActive(turnOn);
    }

    public void EnableParticleByName(string name, Transform targetPos)
    {
        // An empty tempName means no effect has been enabled yet, so there is nothing to switch
        // off.
        if (tempName != string.Empty)
        {
            SetParticleActive(false, false);
        }

        TargetPos = targetPos;
        tempName = name;
        SetParticleActive(true, true);
    }

    void SetParticleActive(bool Active , bool changePos)
    {
        foreach (var item in allParticles)
        {
            // Only the first object whose name equals tempName is touched; an unknown name changes
            // nothing and leaves NowEnableParticle as it was.
            if (item.name == tempName)
            {
                if (changePos)
                {
                    item.GetComponent<PlaygroundParticlesC>().sourceTransforms[0].transform = TargetPos;
                }
              
                item.SetActive(Active);
                NowEnableParticle = item;

                if (item.gameObject.transform.childCount != 0)
                {
                    item.gameObject.transform.GetChild(0).gameObject.GetComponent<PlaygroundParticlesC>().sourceTransforms[0].transform = TargetPos;
                    item.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                }
                


                break;
            }
        }
    }

}
