/*
 * A web projectile that flies at a random scale, then after 0.6 seconds plays its animation,
 * stretches its WebCollider child and slows down. The child's SpiderWebDamage takes this
 * projectile's damage and knockback at start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpiderWebProjectile : BaseProjectile
{
    private Animator animator;
    private Transform webCollider;

    void Start()
    {
        base.Init();
        transform.localScale *= Random.Range(0.8f, 1.2f);
        animator = GetComponent<Animator>();
        // The animator stays frozen until Expand resumes it.
        animator.speed = 0;
        webCollider = transform.Find("WebCollider");
        webCollider.GetComponent<SpiderWebDamage>().damage = damage;
        webCollider.GetComponent<SpiderWebDamage>().knockBack = knockBack;
        StartCoroutine("Expand");
    }

    IEnumerator Expand()
    {
        yield return new WaitForSeconds(0.6f);
        animator.speed = 1;
        float startSpeed = speed;
        speed = speed * 0.9f;
        // The scale is lerped toward -1.8 so it can pass -1.7 and end the loop; a lerp only nears
        // its target.
        while (webCollider.transform.localScale.y > -1.7f)
        {
            webCollider.transform.localScale = Vector3.Lerp(webCollider.transform.localScale, new Vector3(webCollider.transform.localScale.x, -1.8f, webCollider.transform.localScale.z), Time.deltaTime * 5);
            yield return 0;
        }
        while (speed > startSpeed/2)
        {
            // For example, with startSpeed 10 the speed is cut to 9, then eased toward about 3.33
            // until it drops below 5, where the loop stops.
            speed = Mathf.Lerp(speed, startSpeed/3, Time.deltaTime * 1);
            yield return 0;
        }
    }



}
