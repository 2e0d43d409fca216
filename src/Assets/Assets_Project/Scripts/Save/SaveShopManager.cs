/*
 * Keeps inspector references to a list of GameObjects, a tip object and a save-data field; both of
 * its methods have empty bodies.
 */
using System.Collections.Generic;
using Audio;
using BRAVETOR.Utilities;
using UnityEngine;

public class SaveShopManager : MonoBehaviour
{
    [SerializeField] List<GameObject> firstShopOff = new List<GameObject>();
    [SerializeField] private GameObject firstShopTip;
    private CampaignSaveData data;

    private void Start()
    {
    }

    private void FirstShop()
    {
    }
}
