/*
 * Keeps a sonar camera hidden and disabled at first while the inventory, spear throwing and player
 * movement are locked, then after about 8.1 seconds unlocks them, turns the camera on and fades
 * the sonar image in. After that, Update keeps the camera over the player and spins the sweep.
 * Start relies on scene objects named GameCanvas, Player and RenderTexture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SonarFollow : MonoBehaviour {
    private Transform targetTransform;
    private Vector3 pos;

    public float cameraSize;
    public float sonarCooldown;

    private Transform sonarSweep;
    public float sweepSpeed;

    public Transform renderTexture;
    [SerializeField] private float nativeWidth, nativeHeight;

    /// <summary>
    /// Set true only at the end of EnableCamera; until then Update does nothing.
    /// </summary>
    public bool canSweep;

    RawImage sonarImage;

    private PlayerController playerController;
    private SpearManager spearManager;
    private Inventory inventory;

    private void Start() {
        inventory = GameObject.Find("GameCanvas").GetComponent<Inventory>();
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        spearManager = playerController.gameObject.GetComponent<SpearManager>();

        // Hide the RenderTexture
        sonarImage = GameObject.Find("RenderTexture").GetComponent<RawImage>();
        Color tmp = sonarImage.color;
        tmp.a = 0f;
        sonarImage.color = tmp;

        // Disable the camera until ready
        gameObject.GetComponent<Camera>().enabled = false;
        // Started by name, so renaming EnableCamera means this call no longer finds it.
        StartCoroutine("EnableCamera");

        // Get the player's transform
        targetTransform = MultiTags.FindWithMultiTag("Player").transform;

        sonarSweep = transform.Find("SonarSweep");
    }

    private IEnumerator FadeSonarIn() {
        float time = 0.5f;
        float elapsedTime = 0f;

        Color startColor = sonarImage.color;
        Color tmp = startColor;
        tmp.a = 1f;
        Color endColor = tmp;

        while(elapsedTime < time) {
            // Alpha rises linearly from the start value, which is zero after Start, over half a
            // second.
            sonarImage.color = Color.Lerp(startColor, endColor, (elapsedTime / time));
            elapsedTime += Time.deltaTime * 1f;
            yield return new WaitForEndOfFrame();
        }

    }

    private IEnumerator EnableCamera() {
        inventory.canUseInventory = false;
        // The inventory locks at once, but spears and movement lock only after this 0.1 second
        // wait.
        yield return new WaitForSeconds(0.1f);
        spearManager.canThrowSpears = false;
        playerController.canMove = false;
        yield return new WaitForSeconds(8f);
        inventory.canUseInventory = true;
        spearManager.canThrowSpears = true;
        playerController.GetComponent<CircleCollider2D>().enabled = false;
        playerController.canMove = true;
        gameObject.GetComponent<Camera>().enabled = true;
        canSweep = true;
        StartCoroutine("FadeSonarIn");
    }

    private void Update() {
        // The orthographic size is set again every frame, so changes to cameraSize take effect
        // while running.
        if (canSweep) {
            // Set camera size
            GetComponent<Camera>().orthographicSize = cameraSize;

            // Follow the player
            pos = targetTransform.position;
            // Depth is held at -10 instead of being copied from the player.
            pos.z = -10;
            transform.position = pos;

            // Rotate the sweep
            sonarSweep.Rotate(0, 0, sweepSpeed * Time.deltaTime);
        }
    }
}
