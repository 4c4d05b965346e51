using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Manage vehicle releted stuff on vehicle selction screen.
/// </summary>
public class VehicleSelection : MonoBehaviour
{
	[SerializeField]
	GameObject unlockButton;

/// <summary>
/// All vehicles in current game.
/// </summary>
	GameObject[] vehicles;
/// <summary>
/// Current selected vehicle.
/// </summary>
	int selectedVehicle;

/// <summary>
/// Called when script instance is being loaded. Ideal place for initialialization stuff.
/// </summary>
	void Awake()
	{
		InitVehicleReferences();
	}

/// <summary>
/// Called before the first frame update. Shows the stored selected vehicle.
/// </summary>
	void Start()
	{
		UIManager.SharedInstance.HideLoadingPanel();
		
		selectedVehicle = PlayerPrefs.GetInt("_vehicleSelected", 0);
		ShowSelectedVehicle();
	}

/// <summary>
/// Called when the script enables in game.
/// </summary>
	void OnEnable()
	{
		ShowSelectedVehicle();

		if(vehicles!=null && vehicles[0]!=null)
			vehicles[0].transform.parent.gameObject.SetActive(true);
	}

/// <summary>
/// Called when the script disables in game.
/// </summary>
	void OnDisable()
	{
		ShowSelectedVehicle();

		if(vehicles!=null && vehicles[0]!=null)
			vehicles[0].transform.parent.gameObject.SetActive(false);
	}

/// <summary>
/// Called when user hits next button to show next vehicle in row.
/// </summary>
	public void OnNextVehicleClicked()
	{

		// Wraps around, so after the last vehicle the selection returns to 0. The selection is
		// saved right away so that UIManager.Update sees it.
		selectedVehicle++;
		if(selectedVehicle>=vehicles.Length)
            selectedVehicle = 0;

        PlayerPrefs.SetInt("_vehicleSelected", selectedVehicle);

		ShowSelectedVehicle();

		Debug.Log("OnNextVehicleClicked: check if vehicle is locked/unlocked and show/hide unockButton.");
	}

/// <summary>
/// Called when user hits previous button to show previous vehicle in row.
/// </summary>
	public void OnPreviousVehicleClicked()
	{
        // Wraps backwards to the last vehicle.
        selectedVehicle--;
		
        if(selectedVehicle<0)
             selectedVehicle = vehicles.Length-1;

        PlayerPrefs.SetInt("_vehicleSelected", selectedVehicle);

		ShowSelectedVehicle();

		Debug.Log("OnPreviousVehicleClicked: check if vehicle is locked/unlocked and show/hide unockButton.");
	}

/// <summary>
/// Called when, on unlock button hits on locked vehicle.
/// </summary>
	public void OnVehicleUnlockClicked()
	{
		Debug.Log("OnVehicleUnlockClicked: check and unlock vehicle.");
	}

/// <summary>
/// Called by unity engine for every frame.
/// </summary>
	void Update()
	{
		
	}
/// <summary>
/// Initialize cahced references for all vehicles.
/// </summary>
	void InitVehicleReferences()
	{
		// Vehicles are collected in child order, so a child's index is the number stored in
		// "_vehicleSelected".
		GameObject vehicleReferencesParent = GameObject.FindGameObjectWithTag("VehiclesRepo");
		if(vehicleReferencesParent!=null)
		{
			Transform trans = vehicleReferencesParent.transform;
			vehicles=new GameObject[trans.childCount];
			for(int i=0;i<vehicles.Length;i++)
			{
				vehicles[i]=trans.GetChild(i).gameObject;
			}
		}	
	}

	public void OnVehicleClicked(int VehicleNo)
	{
		PlayerPrefs.SetInt("_vehicleSelected",VehicleNo);
		selectedVehicle = PlayerPrefs.GetInt("_vehicleSelected", 0);
		ShowSelectedVehicle();
	}
/// <summary>
/// Show current selected vehicle.
/// </summary>
	void ShowSelectedVehicle()
	{
		// This catches references that went missing, for example after a scene reload. If the
		// lookup still fails, it retries once after 0.25s.
		if(vehicles == null || vehicles[0] == null){
			InitVehicleReferences();
		}
		
		if(vehicles == null || vehicles[0] == null){
			Invoke("ShowWithDelay",0.25F);
			return;
		}

		for(int i=0;i<vehicles.Length;i++)
		{
			if(selectedVehicle == i)
			{
				vehicles[i].SetActive(true);
				
			}
			else
			vehicles[i].SetActive(false);
		}
	}

	void ShowWithDelay(){
		// This retry gives up if the repository is still missing.
		InitVehicleReferences();
		if(vehicles == null || vehicles[0] == null)
			return;

		for(int i=0;i<vehicles.Length;i++)
		{
			if(selectedVehicle == i)
			{
				vehicles[i].SetActive(true);
			}
			else
            vehicles[i].SetActive(false);
		}
	}

/// <summary>
/// Show next/previous with cool animation.
/// </summary>
	void ShowSelectedVehicleWithAnimation(bool isNext)
	{
		
	}
}
