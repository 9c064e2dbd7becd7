using UnityEngine.UI;

public class SetDirty : UnityEngine.MonoBehaviour

{
  
    public Graphic m_graphic;
    void Reset()
    {
        m_graphic = GetComponent<Graphic>();
    }

    // Update is called once per frame
    void Update()
    {
        // Marks vertices dirty every frame so mesh effects rebuild continuously.
        m_graphic.SetVerticesDirty();


    }
}
