/*
 * Gives each rendered object its own material instance with a random _FlickerStart phase from 0 to
 * 2π, and destroys that instance in OnDestroy.
 */
using UnityEngine;

public class ForEnery : MonoBehaviour {

	Material NewMat;

	void Start () 
	{
		Renderer renderer =  GetComponent<Renderer>();
		if(renderer == null)
		return; 
		NewMat = renderer.material;
		float NewStart = Random.Range(0.0f , Mathf.PI * 2.0f);
		NewMat.SetFloat("_FlickerStart" , NewStart);
		renderer.material = NewMat;
	}

	// 复制出的材质不会随物体销毁，要自己销毁
	void OnDestroy ()
	{
		if(NewMat != null)
		Destroy(NewMat);
	}
}
