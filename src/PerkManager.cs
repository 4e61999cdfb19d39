using UnityEngine;

public class PerkManager : MonoBehaviour
{
    public static PerkManager instance; // The instance of the perk manager

    public bool _enabled;
    private float perkPercentage = .25f; // This is the % bonus members get

    // Used to destroy a duplicate perk manager if it was created
    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetPerkPecentage(float value)
    {
        this.perkPercentage = value;
    }

    public float GetPerkValue(float value)
    {
        // Returns only the bonus, not value plus bonus: 200 at 0.25 gives 50, and 0 while
        // disabled.
        return _enabled ? value * perkPercentage : 0;
    }

    public float GetPerkPecentage()
    {
        // Stored as a fraction, reported as a percentage: 0.25 gives 25.
        return perkPercentage * 100;
    }

    public void ActivatePerks()
    {
        _enabled = true;
    }

    public void DeactivatePerks()
    {
        _enabled = false;
    }
}
