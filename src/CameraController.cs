using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes the camera around its position at the moment the shake starts, and puts it back there,
/// once for each explosion event it is subscribed to.
/// </summary>
public class CameraController : MonoBehaviour
{
    [SerializeField] private float shakeVibrato = 10f;
    [SerializeField] private float shakeRandomness = 0.1f;
    [SerializeField] private float shakeTime = 0.01f;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Shake()
    {
        StartCoroutine(IEShake());
    }

    IEnumerator IEShake()
    {
        var currentPosition = transform.position;

        // shakeVibrato is compared as a float, so 10 gives ten offsets; each waits shakeTime
        // before being applied.
        for (int i = 0; i < shakeVibrato; i++)
        {
            // onUnitSphere includes z, so the camera also moves along its view axis by up to
            // shakeRandomness.
            var shakePosition = currentPosition + Random.onUnitSphere * shakeRandomness;
            yield return new WaitForSeconds(shakeTime);
            transform.position = shakePosition;
        }
        transform.position = currentPosition;
    }

    private void OnExplosion()
    {
        Shake();
    }


    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static events from holding a
        // disabled camera.
        NukeMissile.BigBoom += OnExplosion;
        Player.PlayerExplosion += OnExplosion;
    }

    void OnDisable()
    {
        NukeMissile.BigBoom -= OnExplosion;
        Player.PlayerExplosion -= OnExplosion;
    }
}
