/*
 * Sends feedback to the server: the request carries the message, its kind, an attachment, a
 * contact, the game version and, when given, platform name and id.
 */
using System;
using LitJson;
using UnityEngine;

public enum FeedbackType {
    user_feedback,
    automatic_feedback
}

public class FeedbackRequest {
    public string message;
    public FeedbackType type;
    public string attachment;
    public string contact;
    public string platformName;
    public string platformId;
    public string version;

    public FeedbackRequest (string _message, FeedbackType _type, string _attachment, string _contact) {
        this.message = _message;
        this.type = _type;
        this.attachment = _attachment;
        this.contact = _contact;
        // The version is taken when the request is built.
        this.version = DevUtils.currentVersionNumber;
    }

    public FeedbackRequest (string _message, FeedbackType _type, string _attachment, string _contact, string _platformName, string _platformId)
        : this (_message, _type, _attachment, _contact) {
        this.platformName = _platformName;
        this.platformId = _platformId;
    }
}

public class FeedbackService : AbstractService {
    private FeedbackRequest request;

    public FeedbackService (Action _done, Action _error, FeedbackRequest _request) : base (_done, _error) {
        this.request = _request;
    }

    public override string GetServerPage () {
        return "/feedback";
    }

    public override string JSONEncode () {
        // The whole request object is the body.
        return JsonMapper.ToJson(request);
    }
}
