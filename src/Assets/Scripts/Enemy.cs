/*
 * Drives one enemy during exploration. InitEnemy sets its distance, full HP, map and target, then
 * starts a coroutine. Every 0.5 seconds that coroutine either moves the enemy closer or, once it
 * is within AttackDistance, attacks the character at most once per AttackInterval. Weapons call
 * BeAttacked to subtract damage and log it. Reaching zero HP runs die, which stops the coroutine,
 * removes the enemy from the map's trigger list, rolls each drop and destroys the object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 敌人：探索时发现，逐渐靠近，进入攻击距离后攻击人物，血量为零时死亡并可能掉落物品
/// </summary>
public class Enemy : MonoBehaviour
{
    [System.Serializable]
    public class DropResource
    {
        public GameObject DropObj;
        public float DropCount;
        public float Probability;
    }

    [System.Serializable]
    public class Data
    {
        public string Name;
        public string NameCN;
        [Space(10)]
        public float HP = 100;
        public float Attack = 10;
        public float AttackInterval = 2;
        public float AttackDistance = 0.6f;
        public float MoveSpeed = 1;
        [Tooltip("攻击使人物中毒的几率")]
        public float PeopleAdditionalProbability;
        [Space(10)]
        public DropResource[] Drops;
    }

    public Data enemyData;
    [HideInInspector]
    public float distanceToPlayer;

    float hp;
    Map exploreMap;
    People people;

    public void InitEnemy(float distance, Map map, People target)
    {
        distanceToPlayer = distance;
        hp = enemyData.HP;
        exploreMap = map;
        people = target;
        StartCoroutine(IE_toPeople());
    }

    IEnumerator IE_toPeople()
    {
        // Starting one interval in the past lets the first attack happen on the first tick in
        // range, without waiting.
        float lastAttackTime = -enemyData.AttackInterval;
        while (hp > 0)
        {
            if (distanceToPlayer > enemyData.AttackDistance)
            {
                // Each tick moves MoveSpeed × 0.5, and the clamp stops the enemy at
                // AttackDistance. A zombie at 3 with speed 0.5 moves 0.25 per tick and ends at 0.6
                // instead of passing it. The tick that arrives does not attack; the next tick can.
                distanceToPlayer = Mathf.Clamp(distanceToPlayer - enemyData.MoveSpeed * 0.5f, enemyData.AttackDistance, distanceToPlayer);
            }
            else if (Time.time - lastAttackTime >= enemyData.AttackInterval)
            {
                lastAttackTime = Time.time;
                people.BeAttacked(enemyData);
            }
            // The local x position mirrors the remaining distance.
            transform.localPosition = new Vector3(distanceToPlayer, 0, 0);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void BeAttacked(Weapon.Type type, float damage)
    {
        // Hits after death are ignored, so die cannot run twice.
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.Attack,
            "攻击" + enemyData.NameCN + "，造成伤害" + damage.ToString("0.#"),
            "Attack " + enemyData.Name + " (" + type + ") damage " + damage.ToString("0.#"));
        if (hp <= 0)
        {
            die();
        }
    }

    void die()
    {
        // Stopped first so that a dying enemy makes no further attacks.
        StopAllCoroutines();
        UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.EnemyDied,
            enemyData.NameCN + "死亡", enemyData.Name + " died");
        exploreMap.triggerEnemys.Remove(this);
        for (int i = 0; i < enemyData.Drops.Length; i++)
        {
            // Each drop rolls on its own, so a probability of 0.5 drops about half the time.
            if (Random.Range(0f, 1f) < enemyData.Drops[i].Probability)
            {
                exploreMap.AddResourceToFound(enemyData.Drops[i].DropObj, enemyData.Drops[i].DropCount);
                BaseObject drop = enemyData.Drops[i].DropObj.GetComponent<BaseObject>();
                UI_GameCanvas.controller.ExporePanel.AddTiggerEvent(UI_ExplorePanel.LogType.FindResource,
                    "掉落：" + drop.NameCN + "x" + enemyData.Drops[i].DropCount,
                    "Drop:" + drop.NameEN + "x" + enemyData.Drops[i].DropCount);
            }
        }
        Destroy(gameObject);
    }
}
