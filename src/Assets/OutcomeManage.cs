/*
 * Shows the entry chosen for today. The entry is fetched once in Awake. Each time the object is
 * enabled, its description and a "Category: author" line fill two Text fields, or a fallback
 * message appears when there is no entry, and the particles are switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutcomeManage : MonoBehaviour {

	public LoadData DataObject;
	public Text TextObjectDesc;
	public Text TextObjectDetails;
	public GameObject goParticles;

	private DataElement todaysData;

	void Awake()
	{
		if (DataObject)
		{
			todaysData = DataObject.GetDataToday();
		}
	}

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {

	}

	void OnEnable()
	{
		if (todaysData != null)
		{
			TextObjectDesc.text = todaysData.description;
			// Capitalizes the first letter of the category, e.g. "faith" becomes "Faith".
			string formattedCategory = todaysData.category.Substring(0, 1).ToUpper() + todaysData.category.Substring(1, todaysData.category.Length - 1);
			TextObjectDetails.text = formattedCategory + ": " + todaysData.author;
		}
		else
		{
			TextObjectDesc.text = "Sorry an internet connection is required to retrieve new information.";
			TextObjectDetails.text = "The builder";
		}

		if (goParticles != null)
		{
			goParticles.SetActive(true);
		}

	}

	public void DisableParticles()
	{
		if (goParticles != null)
		{
			goParticles.SetActive(false);
		}
	}
}
