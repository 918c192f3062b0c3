using UnityEngine;

// The energy bar's fill: as wide as the energy's share of the full 10.
public class EnergyBar : MonoBehaviour
{
    public void updateBar(float value)
    {
        // With value 5 the x scale is 0.5; values above 10 stretch it past full width.
        transform.localScale = new Vector3(value / EnergyManager.MaxEnergy, 1f, 1f);
    }
}
