using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
	public class PoolerForAI : MonoBehaviour
	{
		public static PoolerForAI instance;

		public Transform navmeshPoint;

		public GameObject[] citizens;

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

		private List<GameObject> poolCitizens = new List<GameObject>();

		private List<GameObject> poolVehicles = new List<GameObject>();

		private List<GameObject> poolPolices = new List<GameObject>();

		private List<GameObject> poolSWATs = new List<GameObject>();

		private List<GameObject> poolSoldiers = new List<GameObject>();

		private List<GameObject> poolPolVehicles = new List<GameObject>();

		private List<GameObject> poolSWATVehicles = new List<GameObject>();

		private List<GameObject> poolSoldVehicles = new List<GameObject>();

		private List<GameObject> poolArenaPeople;

		private void Awake()
		{
			instance = this;
			GameObject[] array = citizens;
			foreach (GameObject original in array)
			{
				for (int j = 0; j < amountH; j++)
				{
					GameObject gameObject = Object.Instantiate(original, navmeshPoint.position, Quaternion.identity);
					gameObject.transform.parent = base.transform;
					gameObject.SetActive(false);
					poolCitizens.Add(gameObject);
				}
			}
			array = vehicles;
			foreach (GameObject original2 in array)
			{
				for (int k = 0; k < amountV; k++)
				{
					GameObject gameObject2 = Object.Instantiate(original2);
					gameObject2.transform.parent = base.transform;
					gameObject2.SetActive(false);
					poolVehicles.Add(gameObject2);
				}
			}
			array = polices;
			foreach (GameObject original3 in array)
			{
				for (int l = 0; l < amountPol; l++)
				{
					GameObject gameObject3 = Object.Instantiate(original3, navmeshPoint.position, Quaternion.identity);
					gameObject3.transform.parent = base.transform;
					gameObject3.SetActive(false);
					poolPolices.Add(gameObject3);
				}
			}
			array = swats;
			foreach (GameObject original4 in array)
			{
				for (int m = 0; m < amountSWAT; m++)
				{
					GameObject gameObject4 = Object.Instantiate(original4, navmeshPoint.position, Quaternion.identity);
					gameObject4.transform.parent = base.transform;
					gameObject4.SetActive(false);
					poolSWATs.Add(gameObject4);
				}
			}
			array = soldiers;
			foreach (GameObject original5 in array)
			{
				for (int n = 0; n < amountSold; n++)
				{
					GameObject gameObject5 = Object.Instantiate(original5, navmeshPoint.position, Quaternion.identity);
					gameObject5.transform.parent = base.transform;
					gameObject5.SetActive(false);
					poolSoldiers.Add(gameObject5);
				}
			}
			array = polVeh;
			foreach (GameObject original6 in array)
			{
				for (int num = 0; num < amountPolVeh; num++)
				{
					GameObject gameObject6 = Object.Instantiate(original6);
					gameObject6.transform.parent = base.transform;
					gameObject6.SetActive(false);
					poolPolVehicles.Add(gameObject6);
				}
			}
			array = swatVeh;
			foreach (GameObject original7 in array)
			{
				for (int num2 = 0; num2 < amountSWATVeh; num2++)
				{
					GameObject gameObject7 = Object.Instantiate(original7);
					gameObject7.transform.parent = base.transform;
					gameObject7.SetActive(false);
					poolSWATVehicles.Add(gameObject7);
				}
			}
			array = soldVeh;
			foreach (GameObject original8 in array)
			{
				for (int num3 = 0; num3 < amountSoldVeh; num3++)
				{
					GameObject gameObject8 = Object.Instantiate(original8);
					gameObject8.transform.parent = base.transform;
					gameObject8.SetActive(false);
					poolSoldVehicles.Add(gameObject8);
				}
			}
		}

		public GameObject TakeFromPool(PoolObjs obj, Vector3 position, Quaternion rotation)
		{
			GameObject gameObject = null;
			int index;
			switch (obj)
			{
				case PoolObjs.humans:
					if (poolCitizens.Count == 0)
					{
						GameObject gameObject6 = Object.Instantiate(citizens[Random.Range(0, citizens.Length)], navmeshPoint.position, Quaternion.identity);
						gameObject6.transform.parent = base.transform;
						gameObject6.SetActive(false);
						poolCitizens.Add(gameObject6);
					}
					index = Random.Range(0, poolCitizens.Count);
					gameObject = poolCitizens[index];
					poolCitizens.RemoveAt(index);
					break;
				case PoolObjs.polices:
					if (poolPolices.Count == 0)
					{
						GameObject gameObject3 = Object.Instantiate(polices[Random.Range(0, polices.Length)], navmeshPoint.position, Quaternion.identity);
						gameObject3.transform.parent = base.transform;
						gameObject3.SetActive(false);
						poolPolices.Add(gameObject3);
					}
					index = Random.Range(0, poolPolices.Count);
					gameObject = poolPolices[index];
					poolPolices.RemoveAt(index);
					break;
				case PoolObjs.swats:
					if (poolSWATs.Count == 0)
					{
						GameObject gameObject4 = Object.Instantiate(swats[Random.Range(0, swats.Length)], navmeshPoint.position, Quaternion.identity);
						gameObject4.transform.parent = base.transform;
						gameObject4.SetActive(false);
						poolSWATs.Add(gameObject4);
					}
					index = Random.Range(0, poolSWATs.Count);
					gameObject = poolSWATs[index];
					poolSWATs.RemoveAt(index);
					break;
				case PoolObjs.soldiers:
					if (poolSoldiers.Count == 0)
					{
						GameObject gameObject5 = Object.Instantiate(soldiers[Random.Range(0, soldiers.Length)], navmeshPoint.position, Quaternion.identity);
						gameObject5.transform.parent = base.transform;
						gameObject5.SetActive(false);
						poolSoldiers.Add(gameObject5);
					}
					index = Random.Range(0, poolSoldiers.Count);
					gameObject = poolSoldiers[index];
					poolSoldiers.RemoveAt(index);
					break;
				case PoolObjs.vehicles:
					if (poolVehicles.Count == 0)
					{
						GameObject gameObject2 = Object.Instantiate(vehicles[Random.Range(0, vehicles.Length)]);
						gameObject2.transform.parent = base.transform;
						gameObject2.SetActive(false);
						poolVehicles.Add(gameObject2);
					}
					index = Random.Range(0, poolVehicles.Count);
					gameObject = poolVehicles[index];
					poolVehicles.RemoveAt(index);
					break;
				case PoolObjs.polVeh:
					if (poolPolVehicles.Count == 0)
					{
						GameObject gameObject7 = Object.Instantiate(polVeh[Random.Range(0, polVeh.Length)]);
						gameObject7.transform.parent = base.transform;
						gameObject7.SetActive(false);
						poolPolVehicles.Add(gameObject7);
					}
					index = Random.Range(0, poolPolVehicles.Count);
					gameObject = poolPolVehicles[index];
					poolPolVehicles.RemoveAt(index);
					break;
				case PoolObjs.swatVeh:
					if (poolSWATVehicles.Count == 0)
					{
						GameObject gameObject8 = Object.Instantiate(swatVeh[Random.Range(0, swatVeh.Length)]);
						gameObject8.transform.parent = base.transform;
						gameObject8.SetActive(false);
						poolSWATVehicles.Add(gameObject8);
					}
					index = Random.Range(0, poolSWATVehicles.Count);
					gameObject = poolSWATVehicles[index];
					poolSWATVehicles.RemoveAt(index);
					break;
				case PoolObjs.soldVeh:
					if (poolSoldVehicles.Count == 0)
					{
						GameObject gameObject9 = Object.Instantiate(soldVeh[Random.Range(0, soldVeh.Length)]);
						gameObject9.transform.parent = base.transform;
						gameObject9.SetActive(false);
						poolSoldVehicles.Add(gameObject9);
					}
					index = Random.Range(0, poolSoldVehicles.Count);
					gameObject = poolSoldVehicles[index];
					poolSoldVehicles.RemoveAt(index);
					break;
				case PoolObjs.arena:
					if (poolArenaPeople.Count == 0)
					{
						return null;
					}
					index = Random.Range(0, poolArenaPeople.Count);
					gameObject = poolArenaPeople[index];
					poolArenaPeople.RemoveAt(index);
					break;
			}
			gameObject.SetActive(true);
			gameObject.transform.parent = null;
			gameObject.transform.position = position;
			gameObject.transform.rotation = rotation;
			return gameObject;
		}

		public void ReturnInPool(PoolObjs obj, GameObject go)
		{
			go.SetActive(false);
			go.transform.parent = base.transform;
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

		public void FillPoolArena(List<GameObject> people, int count)
		{
			poolArenaPeople = new List<GameObject>();
			for (int i = 0; i < count; i++)
			{
				GameObject gameObject = Object.Instantiate(people[Random.Range(0, people.Count)], navmeshPoint.position, Quaternion.identity);
				gameObject.AddComponent<ArenaPeople>();
				gameObject.GetComponent<DestroyGameObject>().human = false;
				gameObject.GetComponent<DestroyGameObject>().arena = true;
				gameObject.GetComponent<AIManager>().notDrop = true;
				gameObject.transform.parent = base.transform;
				gameObject.SetActive(false);
				poolArenaPeople.Add(gameObject);
			}
		}

		public void ClearPoolArena()
		{
			poolArenaPeople.Clear();
		}
	}
}
