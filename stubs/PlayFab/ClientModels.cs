// Stand-in for PlayFab's client models (PlayFab.ClientModels), part of the PlayFab stand-in:
// the requests and results GameManager names, with the members it sets or reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    /// <summary>
    /// Only Public here, unlike PlayFab's enum, which also has Private.
    /// </summary>
    public enum UserDataPermission
    {
        Public
    }

    public class RegisterPlayFabUserRequest
    {
        public string TitleId;
        public string Username;
        public string Password;
        public string Email;
    }

    public class RegisterPlayFabUserResult
    {
        public string Username;
    }

    public class LoginWithAndroidDeviceIDRequest
    {
        public string TitleId;
        public bool CreateAccount;
        public string AndroidDeviceId;
    }

    /// <summary>
    /// Empty in this stub; PlayFab's LoginResult carries fields such as PlayFabId and
    /// SessionTicket.
    /// </summary>
    public class LoginResult
    {
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class AddUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class SubtractUserVirtualCurrencyRequest
    {
        public int Amount;
        public string VirtualCurrency;
    }

    public class ModifyUserVirtualCurrencyResult
    {
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
    }

    public class GetUserDataRequest
    {
        public string PlayFabId;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
    }

    public class UpdateUserStatisticsRequest
    {
        public Dictionary<string, int> UserStatistics;
    }

    public class UpdateUserStatisticsResult
    {
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundCurrentUserRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundCurrentUserResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int StatValue;
        public int Position;
    }
}
