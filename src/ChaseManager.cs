/*
 * Steers AI cars by setting each one's chase target, and reacts when vehicles are wrecked. The
 * scene instance is published through mInstance in Awake so other scripts can reach it. Crown mode
 * sends AI cars to the crown, survival mode sends them at the current player, and normal mode
 * picks a random other vehicle. When a wreck leaves only the player, the round ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChaseManager : MonoBehaviour {

    public static ChaseManager mInstance;
    public List<Transform> mAllVehicles;
    /// <summary>
    /// Working list that AssignOpponentTargets rebuilds. Outside crown mode it ends up holding
    /// every vehicle except the last AI car processed.
    /// </summary>
    public List<Transform> mOpponentTargets;

    public GameObject PreyObj;
    public bool NormalMode = true , SurvivalMode , LastStandMode ,CrownMode;
    public GameObject CrownSource, CrownDestination;
    private void Awake() {
        mInstance = this;
    }
    // Use this for initialization
    void Start () {
        // Start reads the flags as they are when it runs. LastStandMode alone leaves NormalMode as
        // it was.
        if (SurvivalMode || CrownMode) {
            NormalMode = false;
        }
        AssignOpponentTargets();
    }

    public void AssignOpponentTargets() {
        // With one vehicle or none, there is no other car to chase.
        if (mAllVehicles.Count <= 1) {
            return;
        }
        if (CrownMode) {
            mOpponentTargets.Clear();
            mOpponentTargets.AddRange(mAllVehicles);
            foreach (Transform item in mOpponentTargets) {
                if (item.GetComponent<RCC_AICarController>()) {
                    item.GetComponent<RCC_AICarController>().targetChase = CrownSource.transform;

                }
            }
        } else {
            foreach (Transform item in mAllVehicles) {
                if (item.GetComponent<RCC_AICarController>()) {
                    // The list is rebuilt for each AI car so its pool excludes itself. With at
                    // least two vehicles the pool holds at least one, so Random.Range(0, Count),
                    // whose upper bound is exclusive, gives a valid index.
                    mOpponentTargets.Clear();
                    mOpponentTargets.AddRange(mAllVehicles);
                    mOpponentTargets.Remove(item);
                    if (NormalMode) {
                        item.GetComponent<RCC_AICarController>().targetChase = mOpponentTargets[UnityEngine.Random.Range(0, mOpponentTargets.Count)];
                    } else if (SurvivalMode) {
                        item.GetComponent<RCC_AICarController>().targetChase = GameManager.mInstance.mCurrentPlayer.transform;
                    }
                }
            }
        }

    }
    public void UpdateOpponentTargets(GameObject DestroyedObj) {
        if (mAllVehicles.Contains(DestroyedObj.transform)) {
            mAllVehicles.Remove(DestroyedObj.transform);
        }
        if (mAllVehicles.Count > 1) {
            AssignOpponentTargets();
        } else if (mAllVehicles.Count == 1 && mAllVehicles[0].tag == "Player") {
            if(LastStandMode) {
                GameManager.mInstance.SetVictory();
            } else {
                GameManager.mInstance.SetFailed();
            }
        }

    }
    public void UpdateCrownTargets(GameObject CrownTarget) {
        foreach (Transform item in mOpponentTargets) {
            if(!item.GetComponent<RCC_AICarController>()) {
                continue;
            }
            // Every AI car in the list needs a CrownHandler. Cars without the crown chase its new
            // holder, while the holder drives to CrownDestination.
            if (!item.GetComponent<CrownHandler>().CrownEnabled) {
                item.GetComponent<RCC_AICarController>().targetChase = CrownTarget.transform;
            } else {
                item.GetComponent<RCC_AICarController>().targetChase = CrownDestination.transform;

            }

        }
    }
    public void DestroyedCrownTargets(GameObject DestroyedObj) {

        // In crown mode only this list shrinks; mAllVehicles keeps wrecked cars.
        if (mOpponentTargets.Contains(DestroyedObj.transform)) {
            mOpponentTargets.Remove(DestroyedObj.transform);
        }

    }
}
