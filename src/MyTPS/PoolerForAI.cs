/*
 * Keeps inactive, pre-made copies of AI people and vehicle prefabs under this object and hands
 * them out on request. Awake fills eight category lists and publishes the static instance.
 * TakeFromPool removes a random copy from the requested list, activates it and places it in the
 * world. ReturnInPool hides the copy again and puts it back into the list its kind names. The
 * arena list exists only after FillPoolArena has run, and ClearPoolArena empties it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
	public class PoolerForAI : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake with no check, so if several poolers exist, other code reaches
		/// whichever woke last.
		/// </summary>
		public static PoolerForAI instance;

		/// <summary>
		/// People copies are spawned at this transform's position, while vehicle copies use their
		/// prefab's own position and rotation.
		/// </summary>
		public Transform navmeshPoint;

		public GameObject[] citizens;

		/// <summary>
		/// Copies made per citizen prefab, not in total: three prefabs with amountH 4 give twelve
		/// pooled citizens.
		/// </summary>
		public int amountH;

		public GameObject[] vehicles;

		public int amountV;

		public GameObject[] polices;

		public int amountPol;

		public GameObject[] swats;

		public int amountSWAT;

		public GameObject[] soldiers;

		public int amountSold;

		public GameObject[] polVeh;

		public int amountPolVeh;

		public GameObject[] swatVeh;

		public int amountSWATVeh;

		public GameObject[] soldVeh;

		public int amountSoldVeh;

		/// <summary>
		/// Each list holds only inactive, parked copies. A copy that has been taken is in no list
		/// until it is returned.
		/// </summary>
		private List<GameObject> poolCitizens = new List<GameObject>();

		private List<GameObject> poolVehicles = new List<GameObject>();

		private List<GameObject> poolPolices = new List<GameObject>();

		private List<GameObject> poolSWATs = new List<GameObject>();

		private List<GameObject> poolSoldiers = new List<GameObject>();

		private List<GameObject> poolPolVehicles = new List<GameObject>();

		private List<GameObject> poolSWATVehicles = new List<GameObject>();

		private List<GameObject> poolSoldVehicles = new List<GameObject>();

		/// <summary>
		/// Stays null until FillPoolArena runs, so taking or returning an arena object before then
		/// throws a NullReferenceException.
		/// </summary>
		private List<GameObject> poolArenaPeople;

		private void Awake()
		{
			instance = this;
			// Every category follows the same steps: instantiate, parent under the pooler,
			// deactivate, then add to its list.
			foreach (GameObject citizen in citizens)
			{
				for (int i = 0; i < amountH; i++)
				{
					GameObject copy = Object.Instantiate(citizen, navmeshPoint.position, Quaternion.identity);
					copy.transform.parent = transform;
					// Deactivated so the copy stays hidden and inert until TakeFromPool turns it
					// on.
					copy.SetActive(false);
					poolCitizens.Add(copy);
				}
			}
			foreach (GameObject vehicle in vehicles)
			{
				for (int i = 0; i < amountV; i++)
				{
					GameObject copy = Object.Instantiate(vehicle);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolVehicles.Add(copy);
				}
			}
			foreach (GameObject police in polices)
			{
				for (int i = 0; i < amountPol; i++)
				{
					GameObject copy = Object.Instantiate(police, navmeshPoint.position, Quaternion.identity);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolPolices.Add(copy);
				}
			}
			foreach (GameObject swat in swats)
			{
				for (int i = 0; i < amountSWAT; i++)
				{
					GameObject copy = Object.Instantiate(swat, navmeshPoint.position, Quaternion.identity);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolSWATs.Add(copy);
				}
			}
			foreach (GameObject soldier in soldiers)
			{
				for (int i = 0; i < amountSold; i++)
				{
					GameObject copy = Object.Instantiate(soldier, navmeshPoint.position, Quaternion.identity);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolSoldiers.Add(copy);
				}
			}
			foreach (GameObject prefab in polVeh)
			{
				for (int i = 0; i < amountPolVeh; i++)
				{
					GameObject copy = Object.Instantiate(prefab);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolPolVehicles.Add(copy);
				}
			}
			foreach (GameObject prefab in swatVeh)
			{
				for (int i = 0; i < amountSWATVeh; i++)
				{
					GameObject copy = Object.Instantiate(prefab);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolSWATVehicles.Add(copy);
				}
			}
			foreach (GameObject prefab in soldVeh)
			{
				for (int i = 0; i < amountSoldVeh; i++)
				{
					GameObject copy = Object.Instantiate(prefab);
					copy.transform.parent = transform;
					copy.SetActive(false);
					poolSoldVehicles.Add(copy);
				}
			}
		}

		/// <summary>
		/// When a list is empty, the method grows it by exactly one copy of a randomly chosen
		/// prefab and then hands that copy out. This fallback needs the matching prefab array to be
		/// non-empty. The arena kind never grows.
		/// </summary>
		public GameObject TakeFromPool(PoolObjs obj, Vector3 position, Quaternion rotation)
		{
			GameObject pooled = null;
			int index;
			switch (obj)
			{
				case PoolObjs.humans:
					if (poolCitizens.Count == 0)
					{
						GameObject copy = Object.Instantiate(citizens[Random.Range(0, citizens.Length)], navmeshPoint.position, Quaternion.identity);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolCitizens.Add(copy);
					}
					// The integer Random.Range excludes its upper bound, so with Count 5 the index
					// is 0 to 4. Removing the copy keeps it from being handed out twice.
					index = Random.Range(0, poolCitizens.Count);
					pooled = poolCitizens[index];
					poolCitizens.RemoveAt(index);
					break;
				case PoolObjs.polices:
					if (poolPolices.Count == 0)
					{
						GameObject copy = Object.Instantiate(polices[Random.Range(0, polices.Length)], navmeshPoint.position, Quaternion.identity);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolPolices.Add(copy);
					}
					index = Random.Range(0, poolPolices.Count);
					pooled = poolPolices[index];
					poolPolices.RemoveAt(index);
					break;
				case PoolObjs.swats:
					if (poolSWATs.Count == 0)
					{
						GameObject copy = Object.Instantiate(swats[Random.Range(0, swats.Length)], navmeshPoint.position, Quaternion.identity);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolSWATs.Add(copy);
					}
					index = Random.Range(0, poolSWATs.Count);
					pooled = poolSWATs[index];
					poolSWATs.RemoveAt(index);
					break;
				case PoolObjs.soldiers:
					if (poolSoldiers.Count == 0)
					{
						GameObject copy = Object.Instantiate(soldiers[Random.Range(0, soldiers.Length)], navmeshPoint.position, Quaternion.identity);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolSoldiers.Add(copy);
					}
					index = Random.Range(0, poolSoldiers.Count);
					pooled = poolSoldiers[index];
					poolSoldiers.RemoveAt(index);
					break;
				case PoolObjs.vehicles:
					if (poolVehicles.Count == 0)
					{
						GameObject copy = Object.Instantiate(vehicles[Random.Range(0, vehicles.Length)]);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolVehicles.Add(copy);
					}
					index = Random.Range(0, poolVehicles.Count);
					pooled = poolVehicles[index];
					poolVehicles.RemoveAt(index);
					break;
				case PoolObjs.polVeh:
					if (poolPolVehicles.Count == 0)
					{
						GameObject copy = Object.Instantiate(polVeh[Random.Range(0, polVeh.Length)]);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolPolVehicles.Add(copy);
					}
					index = Random.Range(0, poolPolVehicles.Count);
					pooled = poolPolVehicles[index];
					poolPolVehicles.RemoveAt(index);
					break;
				case PoolObjs.swatVeh:
					if (poolSWATVehicles.Count == 0)
					{
						GameObject copy = Object.Instantiate(swatVeh[Random.Range(0, swatVeh.Length)]);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolSWATVehicles.Add(copy);
					}
					index = Random.Range(0, poolSWATVehicles.Count);
					pooled = poolSWATVehicles[index];
					poolSWATVehicles.RemoveAt(index);
					break;
				case PoolObjs.soldVeh:
					if (poolSoldVehicles.Count == 0)
					{
						GameObject copy = Object.Instantiate(soldVeh[Random.Range(0, soldVeh.Length)]);
						copy.transform.parent = transform;
						copy.SetActive(false);
						poolSoldVehicles.Add(copy);
					}
					index = Random.Range(0, poolSoldVehicles.Count);
					pooled = poolSoldVehicles[index];
					poolSoldVehicles.RemoveAt(index);
					break;
				// Unlike the other kinds, an empty arena list yields null instead of a new copy.
				// Callers must check the result before using it.
				case PoolObjs.arena:
					if (poolArenaPeople.Count == 0)
					{
						return null;
					}
					index = Random.Range(0, poolArenaPeople.Count);
					pooled = poolArenaPeople[index];
					poolArenaPeople.RemoveAt(index);
					break;
			}
			// The copy is unparented so it moves independently of the pooler, then placed at the
			// caller's position and rotation.
			pooled.SetActive(true);
			pooled.transform.parent = null;
			pooled.transform.position = position;
			pooled.transform.rotation = rotation;
			return pooled;
		}

		/// <summary>
		/// The copy goes into whichever list obj names, whatever list it came from, so callers must
		/// pass the same kind they took it with.
		/// </summary>
		public void ReturnInPool(PoolObjs obj, GameObject go)
		{
			// Hiding and reparenting it mirrors how Awake parks fresh copies.
			go.SetActive(false);
			go.transform.parent = transform;
			switch (obj)
			{
				case PoolObjs.humans:
					poolCitizens.Add(go);
					break;
				case PoolObjs.polices:
					poolPolices.Add(go);
					break;
				case PoolObjs.swats:
					poolSWATs.Add(go);
					break;
				case PoolObjs.soldiers:
					poolSoldiers.Add(go);
					break;
				case PoolObjs.vehicles:
					poolVehicles.Add(go);
					break;
				case PoolObjs.polVeh:
					poolPolVehicles.Add(go);
					break;
				case PoolObjs.swatVeh:
					poolSWATVehicles.Add(go);
					break;
				case PoolObjs.soldVeh:
					poolSoldVehicles.Add(go);
					break;
				case PoolObjs.arena:
					poolArenaPeople.Add(go);
					break;
			}
		}

		/// <summary>
		/// Replaces the arena list with a new one, so copies from an earlier fill stay as children
		/// of the pooler but are no longer handed out. Each of count copies comes from a random
		/// prefab in people. Every prefab must carry DestroyGameObject and AIManager components, or
		/// the GetComponent calls return null and the setup throws.
		/// </summary>
		public void FillPoolArena(List<GameObject> people, int count)
		{
			poolArenaPeople = new List<GameObject>();
			for (int i = 0; i < count; i++)
			{
				GameObject person = Object.Instantiate(people[Random.Range(0, people.Count)], navmeshPoint.position, Quaternion.identity);
				// Each arena copy gets an ArenaPeople component and has its DestroyGameObject and
				// AIManager flags changed. This sets it apart from ordinary citizens made from the
				// same prefab.
				person.AddComponent<ArenaPeople>();
				person.GetComponent<DestroyGameObject>().human = false;
				person.GetComponent<DestroyGameObject>().arena = true;
				person.GetComponent<AIManager>().notDrop = true;
				person.transform.parent = transform;
				person.SetActive(false);
				poolArenaPeople.Add(person);
			}
		}

		public void ClearPoolArena()
		{
			// Only the list is emptied. The parked objects remain in the scene as inactive
			// children of the pooler.
			poolArenaPeople.Clear();
		}
	}
}
