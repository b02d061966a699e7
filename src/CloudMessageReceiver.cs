/*
 * Waits briefly after start, then asks Firebase to check and fix its dependencies, and only when
 * they report Available hooks the message and token handlers and subscribes to zs-all. Any other
 * status is logged as an error and leaves messaging unset. Other code can join more topics through
 * the static SubscribeTopic. Each new token is kept in PlayerPrefs under fcm_token.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Collections;
using Firebase;

using Firebase.Messaging;


using System;





public class CloudMessageReceiver : SingletonBehaviour<CloudMessageReceiver>
{


    // When the app starts, check to make sure that we have
    // the required dependencies to use Firebase, and if not,
    // add them if possible.
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    IEnumerator Start () {
        base.Start();
        // Real time keeps the 0.2-second delay running even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.2f);
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                InitializeFirebase();
            } else {
                UnityEngine.Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    void InitializeFirebase() {
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.Subscribe ("zs-all"); 
        UnityEngine.Debug.Log("Firebase Messaging Initialized");
    }
    public static void SubscribeTopic(string topic)
    {
         
        // Null or empty topics return without calling Firebase.
        if (string.IsNullOrEmpty (topic))
            return;
        try { 
            FirebaseMessaging.Subscribe (topic);
        } catch (Exception e) {
        }
    }
     
    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e) {
        UnityEngine.Debug.Log("Received a new message");
    }

    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        UnityEngine.Debug.Log("Received Registration Token: " + token.Token);

        // Only a non-empty token overwrites the stored value, so an empty one keeps the previous
        // token.
        if (token!=null && !string.IsNullOrEmpty(token.Token))
        {
            PlayerPrefs.SetString("fcm_token", token.Token);
        }
    }
}
