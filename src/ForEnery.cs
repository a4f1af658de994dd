using UnityEngine;

public class ForEnery : MonoBehaviour {

	void Start () 
	{
		Renderer m_kRender =  GetComponent<Renderer>();
		if(m_kRender == null)
		return; 
		// Reading .material gives this renderer its own material instance, so the random phase
		// does not spread to other objects sharing the material.
		Material NewMat = m_kRender.material;
		// The phase is drawn from 0 to 2π, one full cycle of the flicker.
		float NewStart = Random.Range(0.0f , Mathf.PI * 2.0f);
		NewMat.SetFloat("_FlickerStart" , NewStart);
		m_kRender.material = NewMat;
	}
}
