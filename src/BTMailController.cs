/*
 * Keeps the client's list of mail entries and a loaded flag, and posts the count of undeleted mail
 * to the value-change detector under key 11000. Init must run before AddMail, ClearMail,
 * CheckDelMail or NotifyMailNum, because they all use the list that Init creates.
 * FlagNotifyNewMail marks the list stale and posts 1 under that key. FlagLoadedMail marks the list
 * loaded and posts the real count through the mail controller held by BTGameController.
 * CheckDelMail flags matching mail as deleted and grants its rewards, and a tutorial flag decides
 * how diamonds are paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BTMailController : MonoBehaviour {
    /// <summary>
    /// Stays false until FlagLoadedMail runs, and FlagNotifyNewMail sets it back to false.
    /// </summary>
    bool _isLoadedMail;
   
    public List<BTMail> _mails;
    public void Init()
    {
        _mails = new List<BTMail>();
    }

    public void AddMail(BTMail mail)
    {
        _mails.Add(mail);
    }

    public void ClearMail()
    {
        _mails.Clear();
    }

    public bool IsLoadedMail()
    {
        return _isLoadedMail;
    }

    public void FlagNotifyNewMail()
    {
        _isLoadedMail = false;
        // Posts 1 rather than a count; the real count is posted later by NotifyMailNum once
        // FlagLoadedMail runs.
        BTValueChangeDetector.Instance.Detect_Value_Int(11000, 1);
    }

    public void FlagLoadedMail()
    {
        _isLoadedMail = true;
        // Goes through the singleton rather than this instance, so the count comes from that
        // controller's list.
        BTGameController.Instance.m_mailC.NotifyMailNum();
    }
         
    public void CheckDelMail(string mailId)
    {
        
        // The loop does not stop at the first match, so mail entries sharing an id are each
        // flagged and each grant their rewards.
        for (int i = 0; i < _mails.Count; i++)
        {
            BTMail mail = _mails[i];
            if (String.Equals(mailId, mail._mailId))
            {
                mail._isDeleted = true;


                // Once this tutorial step is done, diamonds go through CallAddDia; before that,
                // every reward, diamonds included, is added locally through AddToken.
                bool isFinishedStage50 = BTLocalUser.Instance.GetTutorialDone(TUTORIAL_INDEX.FIRST_STAGE50);
                if (isFinishedStage50 == true)
                {
                    if (mail._tokenReward0 == TOKEN.DIAMOND)
                    {
                        BTLambdaAPI.Instance.CallAddDia(mail._valReward0);
                    }
                    else
                    {
                        BTLocalUser.Instance.AddToken(mail._tokenReward0, new BTDouble(mail._valReward0));
                    }

                    if (mail._tokenReward1 == TOKEN.DIAMOND)
                    {
                        BTLambdaAPI.Instance.CallAddDia(mail._valReward1);
                    }
                    else if (mail._tokenReward1 != TOKEN.NONE)
                    {
                        BTLocalUser.Instance.AddToken(mail._tokenReward1, new BTDouble(mail._valReward1));
                    }
                }
                else
                {
                    BTLocalUser.Instance.AddToken(mail._tokenReward0, new BTDouble(mail._valReward0));
                    if (mail._tokenReward1 != TOKEN.NONE)
                    {
                        BTLocalUser.Instance.AddToken(mail._tokenReward1, new BTDouble(mail._valReward1));
                    }
                    
                }
            }
           
        }
    }

    public void NotifyMailNum()
    {
     
        // Counts only entries not flagged deleted, so 5 mails with 2 deleted posts 3.
        int nMailNum = 0;
        for (int i = 0; i < _mails.Count; i++)
        {
            BTMail mail = _mails[i];
            if (mail._isDeleted == false)
            {
                nMailNum++;
            }
        }
        BTValueChangeDetector.Instance.Detect_Value_Int(11000, nMailNum);
    }
}
