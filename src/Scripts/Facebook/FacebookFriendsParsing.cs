/*
 * Serializable data shapes for a friend list reply: a list of friends, each with a firstname and
 * an id, and a summary holding total_count. The list constructor starts data as an empty list, not
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace FacebookFriendsParsing {
	[Serializable]
	public class FacebookFriendList {
		public List <FacebookFriend> data;
		public FacebookFriendSummary summary;

        public FacebookFriendList()
        {
            data = new List<FacebookFriend>();
        }
	}

    [Serializable]
    public class FacebookFriendSummary {
        public int total_count;        
    }
    
    [Serializable]
    public class FacebookFriend
    {
        public string firstname;
        public string id;
    }

    
}
