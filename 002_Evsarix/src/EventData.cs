/*
 * Data holders for events. EventData carries an id, start, end and current times, a repeats
 * string, a priority and a type, plus a config whose banners sit in a dictionary keyed by string,
 * each banner with image and link fields. EventSave pairs an event id with a shown count, and
 * EventUserData holds a user name and password.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
//從Net拿到的event資料
public class EventData {
    public int event_id;
    public DateTime start_date;
    public DateTime end_date;
    public DateTime now;
    public string repeats;

    public int priority;
    public string type;
    public EventConfigData  eventConfigData = new EventConfigData();
}

public class EventConfigData {
    public string default_lang;
    public int delete;
    public int disable;
    public Dictionary<string, EventBannerData> eventBannerDatas = new Dictionary<string, EventBannerData>();
}

public class EventBannerData {
    public string language;
    public string imgsd;
    public string imghd;
    public string linkurl;
}

public class EventSave {
    public int event_id;
    public int shownCount;
}

public class EventUserData {
    public string user_name;
    public string user_passwd;
}
