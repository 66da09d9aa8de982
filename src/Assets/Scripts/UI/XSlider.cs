using UnityEngine;

public class XSlider : MonoBehaviour {
    public UISlider m_slider;

    public UILabel m_labelDes;
    public UILabel m_labelProgress;

    //additional effect, you can delete it for your project
    public UISprite m_sliderEnd;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// iTotal must be nonzero, or the ratio becomes infinity or NaN.
    /// </summary>
    public void SetSlider(string strDes, int iCur, int iTotal)
    {
        m_labelProgress.text = iCur + "/" + iTotal;
        m_labelDes.text = strDes;
        m_slider.sliderValue = (float)iCur / (float)iTotal;
        // Only hides the end sprite. Above 0.99 its active state is left unchanged.
        if (m_slider.sliderValue <= 0.99 && m_sliderEnd != null)
            m_sliderEnd.gameObject.SetActive(false);
    }
}
