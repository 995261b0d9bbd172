using System.Collections.Generic;
using UnityEngine;

public class SpectralClone : MonoBehaviour
{
    private MaleStateMachine maleSM;

    // Start is called before the first frame update
    void Start()
    {
        maleSM = FindObjectOfType<MaleStateMachine>().GetComponent<MaleStateMachine>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDestroy()
    {
        maleSM.specClones.Remove(gameObject);
    }
}
