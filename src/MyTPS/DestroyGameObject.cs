/*
 * Once the player exists and a second has passed since this object was enabled, it checks every
 * frame whether this AI human or vehicle should leave the scene, and then either destroys it or
 * returns it and its seated occupants to PoolerForAI. Dead or walking-away humans leave as soon as
 * their body is off-screen. Other objects leave only when they are off-screen and farther from the
 * player than a squared threshold. Each return to a pool lowers the matching GameManager or
 * PoliceManager counter. Pooling does the same removal at once, with no distance or visibility
 * test.
 */
using UnityEngine;
using System.Collections;

namespace MyTPS
{
	public class DestroyGameObject : MonoBehaviour 
	{
		/// <summary>
		/// Squared distance threshold used only for police vehicles while the wanted level is
		/// nonzero. As a field it starts at zero, so at first only visibility holds such a vehicle
		/// back. Each frame it is not exceeded, it eases toward dis.
		/// </summary>
		[HideInInspector] public float anotherDist;
		public GameObject myRoot;
		public Renderer myBody;
		public bool human;
		public bool vehicle;
		public bool wreckage;
		public bool destroyObject;
		public bool arena;
		/// <summary>
		/// Radius in world units. Start squares it into dis, so that comparisons can use
		/// sqrMagnitude without a square root.
		/// </summary>
		public float clearDistance = 150;
		CarComponents cc;
		BikeComponents bc;
		StatesManager sm;
		AIManager aim;
		AIVehicle aiv;
		[HideInInspector] public float dis;
		[HideInInspector] public bool wait;

		/// <summary>
		/// Caches whichever AI, car and bike components sit on this object. Components that are
		/// absent stay null, and the later branches test some of them for that.
		/// </summary>
		void Start()
		{
			cc = GetComponent<CarComponents>();
			bc = GetComponent<BikeComponents>();
			sm = GetComponent<StatesManager>();
			aim = GetComponent<AIManager>();
			aiv = GetComponent<AIVehicle>();
			// With the default 150, dis is 22500, so an object must be more than 150 units from
			// the player.
			dis = clearDistance * clearDistance;
			// The object's own renderer is used as the body only when neither a body nor a root
			// was assigned in the inspector.
			if(myBody == null && myRoot == null)
			{
				myBody = GetComponent<Renderer>();
			}
		}

		/// <summary>
		/// Runs on every enable, including reuse from a pool, so each activation gets its own
		/// one-second grace period before Update may remove the object.
		/// </summary>
		void OnEnable()
		{
			StartCoroutine(Wait());
		}

		IEnumerator Wait()
		{
			yield return new WaitForSeconds(1);
			wait = true;
		}

		void Update()
		{
			// Until the player exists and the delay has set wait, nothing is checked.
			if(!GameManager.instance.player || !wait)
			{ return; }

			// Only characters with a StatesManager take this path, and it ignores distance: a dead
			// or walking-away character goes as soon as its body renderer is off-screen.
			if(sm)
			{
				if(sm.states.isDead || aim.aiState == AIStates.walkAway)
				{
					if(!myBody.isVisible)
					{
						if(arena)
						{
							// Arena characters are pooled separately, and RepeatMissionManager is
							// told to supply more people.
							PoolerForAI.instance.ReturnInPool(PoolObjs.arena, myRoot);
							RepeatMissionManager.inst.GivePeopleToArena();
						}
						else if(destroyObject)
						{ Destroy(gameObject); }
						else
						{
							if(aim.policeAI)
							{
								// hashPolice picks the pool: 1 for police, 2 for SWAT, 3 for
								// soldiers. curPolice is lowered after the switch whatever the
								// value.
								switch(aim.hashPolice)
								{
									case 1:
										PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
										break;
									
									case 2:
										PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
										break;

									case 3:
										PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);
										break;
								}
                                PoliceManager.inst.curPolice -= 1;
							}
							else
							{
								GameManager.instance.currentHumans -= 1;
								PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
							}
						}
						// Returning here keeps the distance checks below from handling the same
						// object a second time in this frame.
						return;
					}
				}
			}

            // Police vehicles during a chase use anotherDist rather than dis, so they can be
            // cleared nearer or farther than ordinary traffic while that threshold ramps up.
            if (vehicle && (aiv.policeAI && PoliceManager.inst.stars != 0))
            {
				if((transform.position - GameManager.instance.player.transform.position).sqrMagnitude > anotherDist && !myBody.isVisible)
				{
					if(destroyObject)
					{ Destroy(gameObject); }
					else
					{
						// The first child of each car seat point is taken as its occupant and
						// pooled by its police rank before the vehicle itself is returned.
						foreach(Transform sit in cc.sitPoint)
						{
							if(sit.childCount != 0)
							{ 
								switch(sit.GetChild(0).GetComponent<AIManager>().hashPolice)
								{
									case 1:
										PoolerForAI.instance.ReturnInPool(PoolObjs.polices, sit.GetChild(0).gameObject);
										break;
									
									case 2:
										PoolerForAI.instance.ReturnInPool(PoolObjs.swats, sit.GetChild(0).gameObject);
										break;

									case 3:
										PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, sit.GetChild(0).gameObject);
										break;
								}
                                PoliceManager.inst.curPolice -= 1;
							}
						}
						switch(aiv.hashPolVehicle)
						{
							case 1:
								PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
								break;
								
							case 2:
								PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
								break;

							case 3:
								PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
								break;
						}
						if(!aiv.notPol)
						{
							// The guard keeps curPoliceCars from dropping below zero, and vehicles
							// flagged notPol never touch it.
							if(PoliceManager.inst.curPoliceCars > 0)
                                PoliceManager.inst.curPoliceCars -= 1;
						}
					}
					return;
				}
				// Example: with dis 22500, anotherDist 0 and a frame time of 0.02, t is 0.01, so
				// anotherDist becomes 225 after one frame and approaches 22500 over later frames.
				anotherDist = Mathf.Lerp(anotherDist, dis, Time.deltaTime / 2);
			}

			else if(!arena)
			{
				if((transform.position - GameManager.instance.player.transform.position).sqrMagnitude > dis && !myBody.isVisible)
				{
					// Unity carries out Destroy at the end of the frame, so execution still
					// continues into the human and vehicle checks below.
					if(wreckage)
					{ Destroy(gameObject); }

					if(human)
					{
						if(destroyObject)
						{ Destroy(gameObject); }
						else
						{
							if(!aim.policeAI)
							{
								// A civilian who is only walking while there are no wanted stars
								// is moved elsewhere by CreateAI rather than pooled, so
								// currentHumans stays unchanged.
								if(aim.aiState == AIStates.walk && PoliceManager.inst.stars == 0)
								{
									CreateAI.inst.ChangeHumanTransorm(transform);
								}
								else
								{
									GameManager.instance.currentHumans -= 1;
									PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
								}
							}
							else
							{
								switch(aim.hashPolice)
								{
									case 1:
										PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
										break;
									
									case 2:
										PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
										break;

									case 3:
										PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);
										break;
								}
								PoliceManager.inst.curPolice --;
							}
							return;
						}
					}

					if(vehicle)
					{
						if(destroyObject)
						{ Destroy(gameObject); }
						else
						{
							// A vehicle that has not reacted, with no wanted stars, is recycled in
							// place: its current health is reset to the stored value and CreateAI
							// relocates it.
							if(!aiv.react && PoliceManager.inst.stars == 0)
							{
                                aiv.mHealth = aiv.health;
                                CreateAI.inst.ChangeVehicleTransform(transform);
							}
							else
							{
								// Car passengers are emptied seat by seat. In a police car every
								// occupant is treated as police, and in any other car every
								// occupant is treated as a civilian.
								if(cc)
								{
									foreach(Transform sit in cc.sitPoint)
									{
										if(sit.childCount != 0)
										{ 
											if(aiv.policeAI)
											{
												switch(sit.GetChild(0).GetComponent<AIManager>().hashPolice)
												{
													case 1:
														PoolerForAI.instance.ReturnInPool(PoolObjs.polices, sit.GetChild(0).gameObject);
														break;
													
													case 2:
														PoolerForAI.instance.ReturnInPool(PoolObjs.swats, sit.GetChild(0).gameObject);
														break;

													case 3:
														PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, sit.GetChild(0).gameObject);
														break;
												}
                                                PoliceManager.inst.curPolice -= 1;
											}
											else
											{
												PoolerForAI.instance.ReturnInPool(PoolObjs.humans, sit.GetChild(0).gameObject);
												GameManager.instance.currentHumans -= 1;
											}
										}
									}
								}

								// A bike has a single seat point, whose first child is the rider.
								if(bc && bc.sitPoint.childCount != 0)
								{ 
									PoolerForAI.instance.ReturnInPool(PoolObjs.humans, bc.sitPoint.GetChild(0).gameObject);
									GameManager.instance.currentHumans -= 1;
								}

								// hashPolVehicle picks the pool: 1 for police cars, 2 for SWAT
								// vehicles, 3 for soldier vehicles. Ordinary traffic goes back to
								// the general vehicle pool and lowers currentVehicles.
								if(aiv.policeAI)
								{
									switch(aiv.hashPolVehicle)
									{
										case 1:
											PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
											break;
											
										case 2:
											PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
											break;

										case 3:
											PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
											break;
									}

									if(!aiv.notPol)
									{
                                        if(PoliceManager.inst.curPoliceCars > 0)
                                            PoliceManager.inst.curPoliceCars -= 1;
									}

								}
								else
								{
                                    GameManager.instance.currentVehicles --;
									PoolerForAI.instance.ReturnInPool(PoolObjs.vehicles, myRoot);
								}

							}
						}
					}

				}
			}
		}

		/// <summary>
		/// Performs the same removals as Update but at once, for callers that need the object gone
		/// now. Arena objects are destroyed here rather than pooled.
		/// </summary>
		public void Pooling()
		{
			if(arena)
			{
				Destroy(gameObject);
				return;
			}
			
			if(sm)
			{
				if(sm.states.isDead || aim.aiState == AIStates.walkAway)
				{
					if(destroyObject)
					{ Destroy(gameObject); }
					else
					{
						if(aim.policeAI)
						{
							switch(aim.hashPolice)
							{
								case 1:
									PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
									break;
								
								case 2:
									PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
									break;

								case 3:
									PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);
									break;
							}
                            PoliceManager.inst.curPolice -= 1;
						}
						else
						{
							GameManager.instance.currentHumans -= 1;
							PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
						}
					}
					return;
				}
			}

			// Police vehicles are cleared here whatever the wanted level. The getInVehicle object
			// is then deactivated.
			if(vehicle && aiv.policeAI)
			{
				if(destroyObject)
				{ Destroy(gameObject); }
				else
				{
					foreach(Transform sit in cc.sitPoint)
					{
						if(sit.childCount != 0)
						{ 
							switch(sit.GetChild(0).GetComponent<AIManager>().hashPolice)
							{
								case 1:
									PoolerForAI.instance.ReturnInPool(PoolObjs.polices, sit.GetChild(0).gameObject);
									break;
								
								case 2:
									PoolerForAI.instance.ReturnInPool(PoolObjs.swats, sit.GetChild(0).gameObject);
									break;

								case 3:
									PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, sit.GetChild(0).gameObject);
									break;
							}
                            PoliceManager.inst.curPolice -= 1;
						}
					}
					switch(aiv.hashPolVehicle)
					{
						case 1:
							PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
							break;
							
						case 2:
							PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
							break;

						case 3:
							PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
							break;
					}
					if(!aiv.notPol)
					{
                        if(PoliceManager.inst.curPoliceCars > 0)
                            PoliceManager.inst.curPoliceCars -= 1;
					}
				}
				GameManager.instance.getInVehicle.SetActive(false);
			}
			else
			{
				// As in Update, wreckage is destroyed and execution still falls through to the
				// human and vehicle checks.
				if(wreckage)
				{ Destroy(gameObject); }

				if(human)
				{
					if(destroyObject)
					{ Destroy(gameObject); }
					else
					{
						if(!aim.policeAI)
						{
							GameManager.instance.currentHumans -= 1;
							PoolerForAI.instance.ReturnInPool(PoolObjs.humans, myRoot);
						}
						else
						{
							switch(aim.hashPolice)
							{
								case 1:
									PoolerForAI.instance.ReturnInPool(PoolObjs.polices, myRoot);
									break;
								
								case 2:
									PoolerForAI.instance.ReturnInPool(PoolObjs.swats, myRoot);
									break;

								case 3:
									PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, myRoot);
									break;
							}
							PoliceManager.inst.curPolice -= 1;
						}
					}
					return;
				}

				if(vehicle)
				{
					if(destroyObject)
					{ Destroy(gameObject); }
					else
					{
						if(cc)
						{
							foreach(Transform sit in cc.sitPoint)
							{
								if(sit.childCount != 0)
								{ 
									if(aiv.policeAI)
									{
										switch(sit.GetChild(0).GetComponent<AIManager>().hashPolice)
										{
											case 1:
												PoolerForAI.instance.ReturnInPool(PoolObjs.polices, sit.GetChild(0).gameObject);
												break;
											
											case 2:
												PoolerForAI.instance.ReturnInPool(PoolObjs.swats, sit.GetChild(0).gameObject);
												break;

											case 3:
												PoolerForAI.instance.ReturnInPool(PoolObjs.soldiers, sit.GetChild(0).gameObject);
												break;
										}
                                        PoliceManager.inst.curPolice -= 1;
									}
									else
									{
										// An occupant tagged "GG" ends the method at once, so the
										// vehicle, its remaining seats and getInVehicle are left
										// as they are.
										if(sit.GetChild(0).CompareTag("GG")) { return; }
										PoolerForAI.instance.ReturnInPool(PoolObjs.humans, sit.GetChild(0).gameObject);
										GameManager.instance.currentHumans -= 1;
									}
								}
							}
						}

						if(bc && bc.sitPoint.childCount != 0)
						{ 
							// The same "GG" check applies to a bike rider and stops before the
							// vehicle is pooled.
							if(bc.sitPoint.GetChild(0).CompareTag("GG")) { return; }
							PoolerForAI.instance.ReturnInPool(PoolObjs.humans, bc.sitPoint.GetChild(0).gameObject);
							GameManager.instance.currentHumans -= 1;
						}

						if(aiv.policeAI)
						{
							switch(aiv.hashPolVehicle)
							{
								case 1:
									PoolerForAI.instance.ReturnInPool(PoolObjs.polVeh, myRoot);
									break;
									
								case 2:
									PoolerForAI.instance.ReturnInPool(PoolObjs.swatVeh, myRoot);
									break;

								case 3:
									PoolerForAI.instance.ReturnInPool(PoolObjs.soldVeh, myRoot);
									break;
							}

							if(!aiv.notPol)
							{
                                if(PoliceManager.inst.curPoliceCars > 0)
                                    PoliceManager.inst.curPoliceCars -= 1;
							}

						}
						else
						{
                            GameManager.instance.currentVehicles --;
							PoolerForAI.instance.ReturnInPool(PoolObjs.vehicles, myRoot);
						}
					}
					GameManager.instance.getInVehicle.SetActive(false);
				}
			}
		}
	}
}
