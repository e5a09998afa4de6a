/*
 * Every perWorldTime seconds, reads the saved Language setting and switches this object's Text
 * font to the matching loaded font when it differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontUpdate : MonoBehaviour
{

    private float timekeeping;
    Font[] ziti = new Font[3];
    // Use this for initialization
    void Start()
    {
        ziti[0] = (Font)Resources.Load("font/benmo");
        ziti[1] = (Font)Resources.Load("font/fanti");
        ziti[2] = (Font)Resources.Load("font/benmo");
    }

    // Update is called once per frame
    void Update()
    {
        timekeeping += Time.deltaTime;
        if (timekeeping >= GameDefine.perWorldTime)
        {
            timekeeping = 0;
            int language = PlayerPrefs.GetInt("Language");

            // Language must be 0, 1 or 2 to index the array; entries 0 and 2 load the same font,
            // and an entry that failed to load leaves the font unchanged.
            if (this.transform.GetComponent<Text>().font != ziti[language] && ziti[language] != null)
            {
                this.transform.GetComponent<Text>().font = ziti[PlayerPrefs.GetInt("Language")];
            }
        }
    }
}
