/*
 * Groups friend match requests and friend match results into two lists.
 */
using System.Collections.Generic;

public class FriendMatchHistoryObjects {
    public List<FriendMatchRequest> requests;
    public List<FriendMatchResult> results;
}
