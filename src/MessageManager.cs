using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Manages messages that appear on the core UI such as rates of change and notifications
public class MessageManager : GameClass
{
    //Amount of time to wait when cycling through messages
    private const float delay = .1f;
    //Amount of time to display a message
    public float messageLength;
    //The time that passes after a message is shown before the next one can be shown
    public float coolDownLength;
    //is a message already shown
    private bool messageShown;
    //the message to be shown
    public List<string> messages = new List<string>();

    //Reset the message system
    public void Reset()
    {
        GetUIManager().coreUI.HideMessageImmediate();
        messageShown = false;
        messageLength = 0;
        coolDownLength = 0;
        messages.Clear();
    }

    //Add a new message to the queue
    public void RequestNewMessage(string newMessage)
    {
        messages.Add(newMessage);
    }

    //Initialization to the message system
    public void Initialize()
    {
        // The coroutine restarts itself at the end of each pass, so call this once. Each extra
        // call adds another loop ticking the same timers.
        StartCoroutine(MessageIEnumerator());
    }

    //Show the next message
    public void ShowMessage()
    {
        if (messages.Count > 0)
        {
            GetUIManager().coreUI.ShowMessage(messages[0]);
        }
    }

    //Hide the current message
    public void HideMessage()
    {
        GetUIManager().coreUI.HideMessage();
    }

    //Process messages by showing message and cool down
    IEnumerator MessageIEnumerator()
    {
        // A message starts only after the cool-down has run out. It then overwrites the public
        // lengths with 3 s of display and 1 s of cool-down.
        if (coolDownLength <= 0 && messages.Count > 0)
        {
            messageShown = true;
            messageLength = 3f;
            coolDownLength = 1.0f;
            ShowMessage();
        }
        yield return new WaitForSeconds(delay);
        // Each 0.1 s tick counts down the display time first. The cool-down only counts once
        // messageLength has dropped below zero.
        if (messageLength >= 0)
        {
            messageLength -= delay;
            if (messageLength <= 0 && messageShown == true)
            {
                messageShown = false;
                HideMessage();
                if (messages.Count > 0)
                {
                    // The head is removed only when hidden, so ShowMessage always displays
                    // messages[0].
                    messages.RemoveAt(0);
                }
            }
        }
        else if (coolDownLength >= 0)
        {
            coolDownLength -= delay;
        }
        StartCoroutine(MessageIEnumerator());
    }
}
