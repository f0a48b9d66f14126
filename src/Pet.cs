/*
 * Base enemy with age, an isCrush guard, and empty virtual hooks that subclasses override.
 */
using UnityEngine;

public class Pet : MonoBehaviour {

	public bool isCrush = false;
	public int age = 5;

	void Start () {
	}

	public void EnemyActive() {
		Active();
	}

	public virtual void Active() {
	}

	public void DestroyEnemyFunction() {
		DestroyEnemy();
	}

	public virtual void DestroyEnemy() {
	}
}
