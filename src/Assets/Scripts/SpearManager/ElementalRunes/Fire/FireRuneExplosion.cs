/*
 * Short-lived explosion area that hurts the player when spawned by an enemy and hurts fish it
 * touches, showing a floating label for each fish hit. Start caches the camera effects and the
 * player controller by object name. After 0.05 s it spawns the visual explosion prefab, unless the
 * object is flagged as a bomb. Update soon disables the circle collider, so only objects entering
 * early are hit. Fish damage is subtracted from health directly rather than passed through
 * RecieveDamage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FireRuneExplosion : MonoBehaviour {
    public GameObject
        explosionPrefab;
    public bool isEnemy;
    [HideInInspector]
    public float damage;

    private GameObject victim;
    private CameraFX cameraFX;
    public GameObject damageText;
    private GameObject damageTextTemp;

    private float
        lifeTime;

    public bool isBomb;

    private PlayerController playerController;

    private void Start() {
        // Find looks objects up by name, so the scene needs objects named Main Camera and Player,
        // each carrying the component fetched here.
        cameraFX = GameObject.Find("Main Camera").GetComponent<CameraFX>();
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();

        StartCoroutine(Bomb());
    }

    private IEnumerator Bomb() {
        yield return new WaitForSeconds(0.05f);

        if (!isBomb) {
            Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        }
    }

    private void Update() {
        // lifeTime is not assigned in this class and starts at zero. The collider is therefore
        // disabled once about 0.1 s of frame time has passed, and the object is destroyed 3 s
        // after that.
        lifeTime -= Time.deltaTime * 1f;
        if (lifeTime <= -0.1f) {
            GetComponent<CircleCollider2D>().enabled = false;
            Destroy(gameObject, 3f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        // Player damage respects the controller's invulnerability timer: it applies only once the
        // timer has run down, then resets the timer to the full invulnerability duration.
        if (isEnemy && other.gameObject.HasTag("Player") && playerController.recieveDamageTimer <= 0) {
            playerController.TakeDamage(damage);
            playerController.recieveDamageTimer = playerController.recieveDamageInvulnerabilityTimer;
        }

        if (!other.gameObject.HasTag("HardSurface")) {
            victim = null;
            if (other.gameObject.HasTag("WeakPoint")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFish")) {
                victim = other.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner")) {
                victim = other.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner2")) {
                victim = other.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner3")) {
                victim = other.transform.parent.transform.parent.transform.parent.gameObject;
            }
            else if (other.gameObject.HasTag("NormalFishInner4")) {
                victim = other.transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
            }

            if (victim != null) {
                // Float Random.Range includes both ends, and the int cast truncates: damage 10
                // with variance 1.17 gives 11.7, which is applied and shown as 11.
                float variance = Random.Range(0.8f, 1.2f);

                float hitDamage = (int)(damage * variance);
                if (!victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<BasePathFindingAI>() != null) {
                        victim.GetComponent<BasePathFindingAI>().currentHealth -= hitDamage;

                        // On a kill the number is cleared, and the label code below shows a word
                        // instead of it.
                        if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0f) {
                            hitDamage = 0f;
                        }
                    }
                }
                else if (victim.HasTag("WeakPoint")) {
                    victim.GetComponent<WeakPoint>().health -= hitDamage;

                    if (victim.GetComponent<WeakPoint>().health <= 0f) {
                        hitDamage = 0f;
                    }
                }

                // The label is created at the explosion's screen point and parented to GameCanvas
                // without keeping its world position. It is then moved to the screen point of the
                // collider that was hit.
                damageTextTemp = Instantiate(damageText, 
                    RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position), Quaternion.identity) as GameObject;
                damageTextTemp.transform.SetParent(GameObject.Find("GameCanvas").transform, false);
                damageTextTemp.GetComponent<DestroyOnTime>().hitTarget = transform;
                damageTextTemp.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, other.transform.position);
                // A weak point at zero health reads Harpoon! in orange at size 17; a surviving one
                // shows the number in red at size 25.
                if (victim.HasTag("WeakPoint") && victim.GetComponent<WeakPoint>().health <= 0f) {
                    damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.6f, 0f, 1f);
                    damageTextTemp.GetComponent<Text>().fontSize = 17;
                    damageTextTemp.GetComponent<Text>().text = "Harpoon!";
                }
                else if (victim.HasTag("WeakPoint") && victim.GetComponent<WeakPoint>().health > 0f) {
                    damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1f);
                    damageTextTemp.GetComponent<Text>().fontSize = 25;
                    damageTextTemp.GetComponent<Text>().text = hitDamage.ToString();
                }

                // Ordinary fish show Dead! at size 17 when health is gone, otherwise the red
                // number at size 25.
                if (!victim.HasTag("WeakPoint")) {
                    if (victim.GetComponent<BasePathFindingAI>().currentHealth <= 0f) {
                        damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1f);
                        damageTextTemp.GetComponent<Text>().fontSize = 17;
                        damageTextTemp.GetComponent<Text>().text = "Dead!";
                    } else {
                        damageTextTemp.GetComponent<Text>().color = new Color(1f, 0.3f, 0.3f, 1f);
                        damageTextTemp.GetComponent<Text>().fontSize = 25;
                        damageTextTemp.GetComponent<Text>().text = hitDamage.ToString();
                    }
                }
            }
        }
    }
}
