/*
 * Keeps a sample race-list JSON payload as a static string, next to a static Parser method that
 * takes a JSON text.
 */
namespace com.brabenor.fish.ui
{
    public class JsonParserHelper
    {
        /// <summary>
        /// The sample is an object with a status code and a data array. Each entry carries race and
        /// field IDs, names, icons, a position, a show flag, a raceType, and start and end times.
        /// It also holds a raceRewards array of item entries with a count and an image, and a
        /// raceSchedule array of beginTime/finishTime pairs. Line breaks are written as \r\n
        /// escapes inside the literal, so the string reads as indented JSON.
        /// </summary>
        public static string testjson = "{\r\n  \"data\": [\r\n    {\r\n      \"cornorMark\": 0,\r\n      \"endTime\": \"2017-01-13 23:59:59\",\r\n      \"gameID\": 200661,\r\n      \"hasPushrankedMsg\": 0,\r\n      \"isShow\": 1,\r\n      \"position\": 1,\r\n      \"raceFieldDesc\": \"\",\r\n      \"raceFieldIcon\": \"http://test-res.example/testcms1/icons/0/ffb623685b37a9018a01659459210a16.png\",\r\n      \"raceFieldId\": 1246,\r\n      \"raceID\": 8,\r\n      \"raceIcon\": \"http://test-res.example/testcms1/icons/0/ac1ed997a75fcb10cbfba73365f098cd.jpg\",\r\n      \"raceName\": \"最强大脑积分赛\",\r\n      \"raceRewards\": [\r\n        {\r\n          \"count\": 100,\r\n          \"elementGame\": 0,\r\n          \"elementID\": 131,\r\n          \"elementImage\": \"http://res.example/store/icons/p_131.png\",\r\n          \"elementName\": \"礼券\",\r\n          \"type\": 0\r\n        }\r\n      ],\r\n      \"raceSchedule\": [\r\n        {\r\n          \"beginTime\": \"2017-01-11 08:00:00\",\r\n          \"finishTime\": \"2017-01-11 12:00:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-11 12:30:00\",\r\n          \"finishTime\": \"2017-01-11 13:30:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-11 14:00:00\",\r\n          \"finishTime\": \"2017-01-11 18:00:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-11 18:30:00\",\r\n          \"finishTime\": \"2017-01-11 23:00:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-12 08:00:00\",\r\n          \"finishTime\": \"2017-01-12 12:00:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-12 13:00:00\",\r\n          \"finishTime\": \"2017-01-12 23:00:00\"\r\n        },\r\n        {\r\n          \"beginTime\": \"2017-01-13 08:00:00\",\r\n          \"finishTime\": \"2017-01-13 23:00:00\"\r\n        }\r\n      ],\r\n      \"raceTag\": \"最强大脑争夺赛\",\r\n      \"raceType\": 2,\r\n      \"startTime\": \"2017-01-10 00:00:00\"\r\n    }\r\n  ],\r\n  \"status\": 0\r\n}";
        public static void Parser(string json)
        {
        }
    }
}
