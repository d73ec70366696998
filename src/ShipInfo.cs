/*
 * Defines the three ships' stats in code and works out how many upgrade steps each stat range
 * allows. ShipInfoMgr's constructor registers the shared instance, fills one ShipInfo per model
 * index, then scans them for the largest speed, horizontal acceleration, horizontal speed and HP.
 * ShipInfo's point methods divide a stat's min-to-max gap by the value of one point from
 * ShipInfoMgr.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShipInfo {
	public string m_name;
	public string m_modelfile;
	public int m_price;
	public float m_fSpeed;
	public float m_maxVertAccel, m_minVertAccel;
	public float m_maxVertSpeed, m_minVertSpeed;
	public float m_maxHorzAccel, m_minHorzAccel;
	public float m_maxHorzSpeed, m_minHorzSpeed;
	public int m_maxHp, m_minHp;
	public float m_stdFiringDelay;
	public float m_upgradeFiringDelay;
	public float m_itemDropRate;


	public int GetHorzAccelMaxPoints() {
		float fGap = m_maxHorzAccel - m_minHorzAccel;
		// Rounding the gap to one decimal strips float noise before dividing; Pigra gives 5 - 1.5
		// = 3.5, and 3.5 / 0.1 yields 35 points.
		float fGap10 = Mathf.Round(fGap * 10) / 10;
		float fValue = ShipInfoMgr.GetHorzAccelPointValue(1); //point가 적을수록 low
		return (int)(fGap10 / fValue);
	}

	public int GetHorzSpeedMaxPoints() {
		float fGap = m_maxHorzSpeed - m_minHorzSpeed;
		// Pigra: 1.8 - 1.2 rounds to 0.6, giving 6 points.
		float fGap10 = Mathf.Round(fGap * 10) / 10;
		float fValue = ShipInfoMgr.GetHorzSpeedPointValue(1); //point가 적을수록 low
		return (int)(fGap10 / fValue);
	}

	public int GetHpMaxPoints() {
		// Every defined ship has a min and max HP of 3, so this returns 0 for each of them.
		int iGap = m_maxHp - m_minHp;
		int iValue = ShipInfoMgr.GetHpPointValue(1);
		return iGap / iValue;
	}
}

[System.Serializable]
public class ShipInfoMgr {
	const string m_prefabShipPath = "ships/";

	const int MODEL_COUNT = 3;

	public const int AccelUpgradePrice = 10;
	public const int SpeedUpgradePrice = 40;
	public const int HpUpgradePrice = 150;

	public float maxSpeed;
	public float maxHorzAccel;
	public float maxHorzSpeed;
	public float maxHp;

	public List<ShipInfo> m_listShipInfo = new List<ShipInfo>();
	
	private static ShipInfoMgr _inst = null;
	public static ShipInfoMgr inst() { return _inst; }

	public int ShipCount { get { return m_listShipInfo.Count; } }

	public ShipInfo GetShipInfo(int _index) {
		// An index outside 0 to ShipCount - 1 throws from the list indexer.
		ShipInfo si = m_listShipInfo[_index];
		return si;
	}

	public string GetShipPath(int _index) { 
		ShipInfo si = GetShipInfo(_index);
		// For index 0 this gives "ships/Spaceship_LowRes02A".
		string strPath = m_prefabShipPath + si.m_modelfile; 
		return strPath;
	}

	public ShipInfoMgr()
	{
		_inst = this;

		// Adding a ship needs MODEL_COUNT raised and a matching switch case; an index with no case
		// keeps a default-valued ShipInfo.
		int iCount = MODEL_COUNT;
		for (int i = 0; i < iCount; i++) {
			ShipInfo si = new ShipInfo();
			m_listShipInfo.Add(si);
			switch(i) {
			case 0: 
				Ship_0(si); //Pigra
				break;
			case 1: 
				Ship_1(si); //Sharpy
				break;
			case 2: 
				Ship_2(si); //Terra
				break;			
			}
		}

		// The maxima start at 0 and only grow, so with the current ships they end at speed 1,
		// horizontal acceleration 15, horizontal speed 2.7 and HP 3.
		for(int i = 0; i < iCount; i++) {
			var info = m_listShipInfo[i];
			if (maxSpeed < info.m_fSpeed) {
				maxSpeed = info.m_fSpeed;
			}
			if (maxHorzAccel < info.m_maxHorzAccel) {
				maxHorzAccel = info.m_maxHorzAccel;
			}
			if (maxHorzSpeed < info.m_maxHorzSpeed) {
				maxHorzSpeed = info.m_maxHorzSpeed;
			}
			if (maxHp < info.m_maxHp) { 
				maxHp = info.m_maxHp;
			}
		}
	}

	void Ship_0(ShipInfo _si) {
		_si.m_name = "Pigra";
		_si.m_modelfile = "Spaceship_LowRes02A";
		_si.m_price = 0;
		_si.m_fSpeed = 1f;
		_si.m_minVertAccel = 2f;
		_si.m_maxVertAccel = 4f;
		_si.m_minVertSpeed = 1f;
		_si.m_maxVertSpeed = 2f;
		_si.m_minHorzAccel = 1.5f;
		_si.m_maxHorzAccel = 5f;
		_si.m_minHorzSpeed = 1.2f;
		_si.m_maxHorzSpeed = 1.8f;
		_si.m_minHp = 3;
		_si.m_maxHp = 3;
		_si.m_stdFiringDelay = 1.5f;
		_si.m_upgradeFiringDelay = 1.2f;
		_si.m_itemDropRate = 1f;
	}

	void Ship_1(ShipInfo _si) {
		_si.m_name = "Sharpy";
		_si.m_modelfile = "Spaceship_LowRes03A";
		_si.m_price = 800;
		_si.m_fSpeed = 1f;
		_si.m_minVertAccel = 5f;
		_si.m_maxVertAccel = 7.5f;
		_si.m_minVertSpeed = 2f;
		_si.m_maxVertSpeed = 3f;
		_si.m_minHorzAccel = 5f;
		_si.m_maxHorzAccel = 10f;
		_si.m_minHorzSpeed = 1.8f;
		_si.m_maxHorzSpeed = 2.2f;
		_si.m_minHp = 3;
		_si.m_maxHp = 3;
		_si.m_stdFiringDelay = 1.3f;
		_si.m_upgradeFiringDelay = 1.0f;
		_si.m_itemDropRate = 1f;
	}

	void Ship_2(ShipInfo _si) {
		_si.m_name = "Terra";
		_si.m_modelfile = "Spaceship_LowRes01B";
		_si.m_price = 1500;
		_si.m_fSpeed = 1f;
		_si.m_minVertAccel = 9f;
		_si.m_maxVertAccel = 12f;
		_si.m_minVertSpeed = 3f;
		_si.m_maxVertSpeed = 4f;
		_si.m_minHorzAccel = 10f;
		_si.m_maxHorzAccel = 15f;
		_si.m_minHorzSpeed = 2.2f;
		_si.m_maxHorzSpeed = 2.7f;
		_si.m_minHp = 3;
		_si.m_maxHp = 3;
		_si.m_stdFiringDelay = 1f;
		_si.m_upgradeFiringDelay = 0.75f;
		_si.m_itemDropRate = 1f;
	}



	/// <summary>
	/// Each point is worth 0.1, so the value is linear in the point count.
	/// </summary>
	public static float GetHorzAccelPointValue(int _point) { 
		return _point * 0.1f;
	}

	public static float GetHorzSpeedPointValue(int _point) { 
		return _point * 0.1f;
	}

	public static int GetHpPointValue(int _point) {
		return _point * 1;
	}
}
