/*
 * Each time testswitch is set to true, Update spawns four copies of mColorLayer under
 * mColorLayerParent. Each copy gets a fixed local position and size, and the switch is then
 * cleared so the batch is made only once per toggle.
 */
using UnityEngine;

public class ColorLayer : MonoBehaviour {

    public bool testswitch;
    public Transform mColorLayerParent;
    public Transform mColorLayer;
    UISprite mUISprite;
    BoxCollider mBoxCollider;

    /// <summary>
    /// This counter only names the copies and is never reset. A second toggle therefore produces
    /// ColorLayer5 to ColorLayer8.
    /// </summary>
    int i;

	// Use this for initialization
	void Start ()
    {
	
	}
	
    //设置色块
    private void SetColorLayer(Vector3 center,Vector3 size)
    {
        i++;
        Transform obj = (Transform)Instantiate(mColorLayer, center, this.transform.localRotation);
        obj.name = "ColorLayer" + i;
        // Assigning parent keeps the world position. The localPosition set next is what places the
        // copy relative to the parent.
        obj.parent = mColorLayerParent.transform;
        obj.localPosition = center;
        obj.localScale = size;
    }

    // Update is called once per frame
    void Update ()
    {


        if (testswitch == true)
        {
            Vector3 center = new Vector3(0, 90, -100);
            Vector3 size = new Vector3(640, 780,0);
            SetColorLayer(center, size);

            center = new Vector3(-265, -340, 100);
            size = new Vector3(110, 80, 0);
            SetColorLayer(center, size);

            center = new Vector3(150,-340,100);
            size = new Vector3(340, 80, 0);
            SetColorLayer(center, size);

            center = new Vector3(0, -430, 100);
            size = new Vector3(640, 100, 100);
            SetColorLayer(center, size);

            // Without this reset, four new copies would be spawned on every frame.
            testswitch = false;
        }

       
    }

   
}
