using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Boids: separation, alignment and cohesion are computed against the shared family list.
/// </summary>
public class SmallFishAI : BaseAI {

        public FishType type;
        public enum FishType {
                Minnow,
                Piranha
        };

        private Vector2 sep;
        private Vector2 ali;
        private Vector2 coh;

        public float separationWeight;
        public float alignWeight;
        public float cohesionWeight;

        // When fish is scared
        public float fearSeparationWeight;
        public float fearAlignWeight;
        public float fearCohesionWeight;
        public float fearDesiredSeparation;
        public float fearMaxSpeed;
        public float fearMaxAccel;

        private float tempSepWeight;
        private float tempAliWeight;
        private float tempCohWeight;
        private float tempMaxSpeed;
        private float tempDesiredSep;
        private float tempMaxAccel;

        public float fearRadius;
        public float returnAccel;
        public float returnWeight;

        [HideInInspector]
        public bool isHunting;
        public float huntAccel;
        public float huntMaxSpeed;
        public float huntAnimSpeed;

        // Swarm Stats
        public float desiredSeparation;
        public float neighborDistance;
        public float maxAccel;
        public float turnSpeed;
        public float damage;
        
				private float updateTimer;

        [HideInInspector]
        public List<GameObject> family;

        
        [HideInInspector]
        public SmallFishController controller;

        public override void Init () {

                base.Init();

                // Inspector values are kept so Fear can restore them.
                tempSepWeight = separationWeight;
                tempAliWeight = alignWeight;
                tempCohWeight = cohesionWeight;
                tempMaxSpeed = maxSpeed;
                tempDesiredSep = desiredSeparation;
                tempMaxAccel = maxAccel;

                isHunting = false;

                // Needs a child named "DamageCollider" with FishDamage; damage is copied once
                // here.
                transform.Find("DamageCollider").GetComponent<FishDamage>().damage = damage;
        }

        public override void UpdateAI () {

                updateTimer += Time.deltaTime;

                // Steering is recalculated only on ticks; between them UpdatePhysics keeps
                // applying the last sep, ali and coh.
                if (updateTimer > .3f) {

                        if (health > 0) {

                            // Apply Swarm Rules
                            sep = Separate() * separationWeight;
                            ali = Align() * alignWeight;
                            coh = Cohesion() * cohesionWeight;

                            // What way should the fish be facing
                            Vector2 moveDir;

														// If we are hungry, we're looking for our target
                            if (isHunting) {

                                    // Hunting fish face the player directly; others face their
                                    // velocity.
                                    moveDir = target.position - transform.position;
                            } else {

                                    moveDir = GetComponent<Rigidbody2D>().velocity.normalized;
                            }

                            // Look at our target that we move to or that we're moving to
                            Vector3 eul = transform.eulerAngles;
                            eul.z = Mathf.LerpAngle(eul.z, Mathf.Atan2(moveDir.y, moveDir.x) * Mathf.Rad2Deg - 90, turnSpeed * Time.deltaTime);
                            transform.eulerAngles = eul;
                        } else {

                                // I'm dead, don't acknowledge me
                                family.Remove(gameObject);

                                // Become fear in what we die, but pirhanas don't care
                                if (type == FishType.Piranha) {

                                    // Go into feeding frenzy and attack the player now that minnows are a nice snack
                                    foreach (GameObject fishy in family) {

                                            // Uses the dying fish's huntAnimSpeed plus 0 to 1
                                            // random, but each fish's own huntAccel and
                                            // huntMaxSpeed.
                                            SmallFishAI fish = fishy.GetComponent<SmallFishAI>();
                                            fish.anim.speed = huntAnimSpeed + Random.value;
                                            fish.isHunting = true;
                                            fish.target = MultiTags.FindWithMultiTag("Player").transform;
                                            fish.maxAccel = fish.huntAccel;
                                            fish.maxSpeed = fish.huntMaxSpeed;
                                    }
                                } else {

                                        // Near fishes become fear as well
                                        foreach (GameObject fish in family) {
                                            // This branch repeats on every tick while dead, so
                                            // nearby fish keep having Fear restarted as long as
                                            // they stay within fearRadius.
                                            if (Vector3.Distance(fish.transform.position, transform.position) < fearRadius) {
                                                    // Stops every coroutine on that fish, so any running
                                                    // Fear restarts from its first phase.
                                                    fish.GetComponent<SmallFishAI>().StopAllCoroutines();
                                                    fish.GetComponent<SmallFishAI>().StartCoroutine ("Fear");
                                            }
                                        }
                                }

                            // Start to sink and make sure we stop
                            GetComponent<Rigidbody2D>().drag = 1;
                        }

                        // Int range 1 to 9 resets the timer to -0.1 to -0.9, so the next tick
                        // comes 0.4 to 1.2 s later; a roll of 5 gives 0.8 s. This staggers the
                        // school.
                        updateTimer = (Random.Range(1, 10)/10f) * -1;
                }
        }
				
				public override void UpdatePhysics () {
            
						// Gravitate towards seek point from combinating the swarm rules
                if (health > 0) {

                        if (isHunting) {
                                GetComponent<Rigidbody2D>().velocity += Seek(target.position) * Time.deltaTime;
                        } else {
                                // With health 0 or less no steering is added, so the dead fish
                                // only drifts under drag 1.
                                GetComponent<Rigidbody2D>().velocity += (sep + ali + coh) * Time.deltaTime;
                        }
                }
    }

        // When the fish dies or a scared fish comes near them
        private IEnumerator Fear() {

                // Set fear variables
                separationWeight = fearSeparationWeight;
                alignWeight = fearAlignWeight;
                cohesionWeight = fearCohesionWeight;

                // When we panic, we seek fear, separate fear, and align with fear together
                maxSpeed = fearMaxSpeed;
                maxAccel = fearMaxAccel;
                desiredSeparation = fearDesiredSeparation;

                // Fear lasts 2 s, then a 4 s return phase uses returnWeight and returnAccel before
                // the inspector values come back.
                yield return new WaitForSeconds(2);

                // Set our random variables again
                separationWeight = tempSepWeight;
                // Separation, alignment, speed and spacing are restored now; cohesion and accel
                // wait for the second phase.
                alignWeight = tempAliWeight;
                cohesionWeight = returnWeight;
                maxSpeed = tempMaxSpeed;
                desiredSeparation = tempDesiredSep;
                maxAccel = returnAccel;

                yield return new WaitForSeconds(4);

                cohesionWeight = tempCohWeight;
                maxAccel = tempMaxAccel;
        }

        // Steer away from nearby boids
        private Vector2 Separate() {

                Vector2 sum = new Vector2();
                int neighborCount = 0;

                // Iterate through all the boids
                float dist;
                foreach (GameObject swimmer in family) {

                       dist = Vector2.Distance(transform.position, swimmer.transform.position);

                        // If the boid is close enough to steer away from
                        if (dist > 0 && dist < desiredSeparation) {

                                // Dividing the unit vector by dist weights by 1/dist: a neighbour
                                // at 0.5 pushes with 2, one at 2 with 0.5. dist > 0 skips this
                                // fish itself.
                                Vector2 near = (Vector2)(transform.position - swimmer.transform.position).normalized;
                                near /= dist;
                                sum += near;
                                neighborCount++;
                        }
                }

                if (neighborCount > 0) {

                        sum /= neighborCount;
                }

                // As long as we are not trying to go to our desired destination
                if (sum.magnitude > 0) {

                        // Scale it, find the steering vector, and clamp it to max speed
                        sum = sum.normalized;
                        // Desired velocity has length maxAccel; subtracting the current velocity
                        // turns it into a steering force, clamped to maxSpeed. A zero sum returns
                        // zero.
                        sum *= maxAccel;
                        sum -= GetComponent<Rigidbody2D>().velocity;
                        sum = Vector2.ClampMagnitude(sum, maxSpeed);
                }

                return sum;
        }

        // Steer towards the average heading of neighboring boids
        private Vector2 Align() {

                Vector2 sum = new Vector2();
                int neighborCount = 0;

                float dist;
                foreach (GameObject swimmer in family) {

                        dist = Vector2.Distance(transform.position, swimmer.transform.position);

                        // Check all neighbors within range
                        if (dist > 0 && dist < neighborDistance) {

                                sum += swimmer.GetComponent<Rigidbody2D>().velocity;
                                neighborCount++;
                        }
                }

                if (neighborCount > 0) {

                        // Scale it and clamp it to max speed
                        sum /= neighborCount;
                        // A zero average stays zero after normalized, so the result is minus the
                        // current velocity, a braking force.
                        sum = sum.normalized;
                        sum *= maxAccel;
                        Vector2 steer = sum - GetComponent<Rigidbody2D>().velocity;
                        steer = Vector2.ClampMagnitude(steer, maxSpeed);
                        return steer;
                } else {

                        // Don't do anything with the boid
                        return new Vector2();
                }
        }

        /// <summary>
        /// Steers toward the average position of neighbours within neighborDistance; with none, no
        /// force.
        /// </summary>
        private Vector2 Cohesion() {

                Vector2 sum = new Vector2();
                int neighborCount = 0;

                float dist;
                foreach (GameObject swimmer in family) {

                        dist = Vector2.Distance(transform.position, swimmer.transform.position);

                        // Check all neighbors within range
                        if (dist > 0 && dist < neighborDistance) {

                                sum += (Vector2)swimmer.transform.position;
                                neighborCount++;
                        }
                }

                if (neighborCount > 0) {

                        sum /= neighborCount;

                        return Seek(sum);

                } else {
                        // Default Boid vect in the case there is nothing
                        return new Vector2();
                }
        }

        // Seek Algorithim
        private Vector2 Seek(Vector2 target) {

                // Convert relative point to direction
                Vector2 vect = target - (Vector2)transform.position;
                // The parameter hides the inherited target field. At rest with maxAccel 3 and
                // maxSpeed 2, a target to the right gives (3, 0) clamped to (2, 0).
                vect = vect.normalized * maxAccel;

                // Steering force
                Vector2 steerVect = vect - GetComponent<Rigidbody2D>().velocity;

                // Limit it to avoid errors
                steerVect = Vector2.ClampMagnitude(steerVect, maxSpeed);
                return steerVect;
        }
}
