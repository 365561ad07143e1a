/*
 * Defines the JSON shape of an application status for System.Text.Json: app info with an API-mode
 * flag, and account info with user details and a tenant name, each bound to a camelCase name by
 * JsonPropertyName. Every class compares by value and calls Equals on its child objects in turn,
 * so two statuses deserialized separately from the same JSON are equal and have equal hash codes.
 * Missing objects stay null and compare equal to other nulls.
 */
using System;
using System.Text.Json.Serialization;

namespace PodpisujWordAddin
{
    public class AppStatusDto : IEquatable<AppStatusDto>
    {
        [JsonPropertyName("appInfo")]
        public AppInfoDto? AppInfo { get; set; }

        [JsonPropertyName("accountInfo")]
        public AccountInfoDto? AccountInfo { get; set; }

        public override bool Equals(object obj)
        {
            // The as cast yields null for null or for another type, and the typed Equals returns
            // false for null.
            return Equals(obj as AppStatusDto);
        }

        public bool Equals(AppStatusDto? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals counts two nulls as equal and otherwise calls the child's
            // own Equals, so two statuses with both parts null are equal.
            return Equals(AppInfo, other.AppInfo) &&
                   Equals(AccountInfo, other.AccountInfo);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing in a
            // checked build, and a null child adds 0. For example, with both parts null: 17 * 23 =
            // 391, then 391 * 23 = 8993.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (AppInfo?.GetHashCode() ?? 0);
                hash = hash * 23 + (AccountInfo?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }

    public class AppInfoDto : IEquatable<AppInfoDto>
    {
        [JsonPropertyName("isInApiMode")]
        public bool IsInApiMode { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as AppInfoDto);
        }

        public bool Equals(AppInfoDto? other)
        {
            if (other is null)
                return false;

            // Equality rests on the one flag, matching the hash below.
            return IsInApiMode == other.IsInApiMode;
        }

        public override int GetHashCode()
        {
            return IsInApiMode.GetHashCode();
        }
    }

    public class AccountInfoDto : IEquatable<AccountInfoDto>
    {
        [JsonPropertyName("user")]
        public UserDetailDto? User { get; set; }

        [JsonPropertyName("tenant")]
        public TenantDto? Tenant { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as AccountInfoDto);
        }

        public bool Equals(AccountInfoDto? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Same null-aware comparison as in AppStatusDto, applied to the user and the tenant.
            return Equals(User, other.User) &&
                   Equals(Tenant, other.Tenant);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (User?.GetHashCode() ?? 0);
                hash = hash * 23 + (Tenant?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }

    public class UserDetailDto : IEquatable<UserDetailDto>
    {
        [JsonPropertyName("email")]
        public string? Email { get; set; }

        [JsonPropertyName("firstName")]
        public string? FirstName { get; set; }

        [JsonPropertyName("lastName")]
        public string? LastName { get; set; }

        [JsonPropertyName("isApiUser")]
        public bool IsApiUser { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserDetailDto);
        }

        public bool Equals(UserDetailDto? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The string == operator is ordinal and case-sensitive, so e-mail addresses that
            // differ only in case make the users unequal here; string.GetHashCode is also ordinal,
            // so the two stay consistent.
            return Email == other.Email &&
                   FirstName == other.FirstName &&
                   LastName == other.LastName &&
                   IsApiUser == other.IsApiUser;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (Email?.GetHashCode() ?? 0);
                hash = hash * 23 + (FirstName?.GetHashCode() ?? 0);
                hash = hash * 23 + (LastName?.GetHashCode() ?? 0);
                // bool hashes to 1 for true and 0 for false, so only the API-user flag changes the
                // last step.
                hash = hash * 23 + IsApiUser.GetHashCode();
                return hash;
            }
        }
    }

    public class TenantDto : IEquatable<TenantDto>
    {
        [JsonPropertyName("name")]
        public string? Name { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as TenantDto);
        }

        public bool Equals(TenantDto? other)
        {
            if (other is null)
                return false;

            // Two tenants with null names are equal, matching the hash of 0 below.
            return Name == other.Name;
        }

        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }
}
