// The example host (it plays the part of the Unity editor's scenes and player loop): the ship
// models that the game loads from Resources ("ships/" + ShipInfo.m_modelfile), as blank prefabs.
using UnityEngine;

namespace Example
{
    public static class Prefabs
    {
        public static void Register()
        {
            EngineHost.BuildPrefabs(() =>
            {
                ShipInfoMgr ships = new ShipInfoMgr();
                for (int i = 0; i < ships.ShipCount; i++)
                {
                    string file = ships.GetShipInfo(i).m_modelfile;
                    Resources.Register("ships/" + file, Ship(file));
                }
            });
        }

        // csShip with its model, hit capsule, gun muzzle and the nozzle, fire and shadow parts.
        static GameObject Ship(string name)
        {
            GameObject go = new GameObject(name);
            csShip ship = go.AddComponent<csShip>();
            ship.m_radius = 0.5f;
            Child("model", go).AddComponent<MeshRenderer>();
            GameObject hit = Child("collider", go);
            hit.tag = "PLAYER";
            hit.AddComponent<CapsuleCollider>().radius = 0.5f;
            ship.m_gunMuzzle = Child("gunMuzzle", go);
            ship.m_gunMuzzle.transform.localPosition = new Vector3(0f, 0.6f, 0f);
            ship.m_nozzle = Child("nozzle", go);
            ship.m_fire = Child("fire", go);
            ship.m_shadow = Child("shadow", go);
            return go;
        }

        static GameObject Child(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
