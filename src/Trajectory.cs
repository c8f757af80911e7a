/*
 * Draws the copter's predicted flight arc on a LineRenderer, recomputing every point each frame
 * from the pointer's force direction and force multiplier. The multiplier depends on the copter
 * weight and is chosen in Activate. Visibility comes from the material's _TintColor alpha and the
 * line width, and Update draws nothing until Activate(true) is called.
 */
using UnityEngine;

public class Trajectory : MonoBehaviour
{
    Material trajectoryMaterial;

    public float multiplier = 2f;
    public float spacing = 0.01f;
    private float launchPower = 1f;

    Vector3 V;
    Vector3 PosT;
    Vector3 VAndPower;
    Vector3 VOld;

    float launchPowerOld;


    private LineRenderer line;
    public bool IsActive { get; private set; }
    private GameObject Copter;
    private CopterController _copter;

    Color _trajectoryColor;

    void Start()
    {
        line = GetComponent<LineRenderer>();
        _copter = FindObjectOfType<CopterController>();
        Copter = _copter.copterHull_object;
        trajectoryMaterial = GetComponent<Renderer>().material;

        // The arc starts fully transparent, so nothing shows before the first active frame.
        _trajectoryColor = new Color(1, 1, 1, 0);
        trajectoryMaterial.SetColor("_TintColor", _trajectoryColor);

    }

    void Update()
    {
        if (!IsActive)
            return;

        transform.position = Copter.transform.position;

        V = _copter.pointer.forceDirection;

        if (_copter.pointer.forceMultiplier > 1.5f) 
        {
            // A force multiplier of 2 gives a width of 2.5; at 1.5 or below the width is 0 and the
            // arc disappears.
            line.widthMultiplier = 5f / _copter.pointer.forceMultiplier;
        } 

        else 
        {
            line.widthMultiplier = 0f;
        }

        launchPower = _copter.pointer.forceMultiplier * multiplier;
     
        float _alphaLv = -0.5f + V.y;

        // Opacity grows with upward aim and power: with V.y 0.8 and launchPower 20, alpha is 0.3 ×
        // 3.33 × 0.05 × 10 ≈ 0.5, and it goes negative when V.y is below 0.5 or launchPower is
        // below 10.
        _trajectoryColor.a = _alphaLv * 3.33f * (0.05f * (launchPower - 10));
        trajectoryMaterial.SetColor("_TintColor", _trajectoryColor);

        for (int i = 0; i < line.positionCount; i++)
        {
            // Every point uses the same step, so point i sits at time _tt × i.
            float _tt = Time.deltaTime + spacing;

            if (launchPower != launchPowerOld || V != VOld)
            {
                VAndPower = new Vector3(V.x * launchPower, V.y * launchPower, 0);
                launchPowerOld = launchPower;
                VOld = V;
            }

            // Applies the projectile formula p0 + v·t + ½·g·t² with t = _tt × i; with _tt 0.03,
            // point 2 is at t 0.06.
            PosT = transform.position + VAndPower * _tt * i + 0.5f * Physics.gravity * _tt * _tt * i * i;

            line.SetPosition(i, PosT);
        }
    }

    public void Activate(bool activate)
    {
        if (activate)
        {
            IsActive = true;

            #region Cpter Hook Optimization
            // Weights other than 0 to 3 keep the previous multiplier.
            switch (CopterContainer.Instance.GetCurrentWeight())
            {
                case 0:
                    multiplier = 6.25f;
                    break;
                case 1:
                    multiplier = 5.9f;
                    break;

                case 2:
                    multiplier = 5.3f;
                    break;
                case 3:
                    multiplier = 5.3f;
                    break;
            }
            #endregion
        }
        else
        {
            IsActive = false;

            _trajectoryColor.a = 0;
            trajectoryMaterial.SetColor("_TintColor", _trajectoryColor);
        }
    }
}
