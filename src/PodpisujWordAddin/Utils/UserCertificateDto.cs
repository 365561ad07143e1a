/*
 * Models a user's certificate and its subject and issuer names as JSON data objects whose property
 * names are set by the JsonPropertyName attributes. Both classes give value equality: two
 * instances are equal when every property matches, with the names compared through DnInfoDto's own
 * equality. Equals, GetHashCode and the == and != operators agree with each other, so instances
 * can be compared directly or used as keys in hash-based collections.
 */
using System;
using System.Text.Json.Serialization;

namespace PodpisujWordAddin
{
    public class UserCertificateDto : IEquatable<UserCertificateDto>
    {
        [JsonPropertyName("subjectDN")]
        public DnInfoDto SubjectDN { get; set; }

        [JsonPropertyName("issuerDN")]
        public DnInfoDto IssuerDN { get; set; }

        [JsonPropertyName("notBefore")]
        public string NotBefore { get; set; }

        [JsonPropertyName("notAfter")]
        public string NotAfter { get; set; }

        [JsonPropertyName("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonPropertyName("isQualified")]
        public bool IsQualified { get; set; }

        [JsonPropertyName("hasMandate")]
        public bool HasMandate { get; set; }

        [JsonPropertyName("encodedForm")]
        public string EncodedForm { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserCertificateDto);
        }

        public bool Equals(UserCertificateDto other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals treats two null names as equal and one null as unequal before calling
            // DnInfoDto.Equals; the date strings are compared as text, so the same instant written
            // in two formats counts as different.
            return Equals(SubjectDN, other.SubjectDN) &&
                   Equals(IssuerDN, other.IssuerDN) &&
                   NotBefore == other.NotBefore &&
                   NotAfter == other.NotAfter &&
                   SerialNumber == other.SerialNumber &&
                   IsQualified == other.IsQualified &&
                   HasMandate == other.HasMandate &&
                   EncodedForm == other.EncodedForm;
        }

        public override int GetHashCode()
        {
            // The 17/23 multiply-and-add mixes the fields in order, and unchecked lets the product
            // wrap on overflow instead of throwing; null fields add 0, matching Equals where two
            // nulls are equal. Because the hash depends on settable properties, changing one after
            // the object is stored as a key makes it unfindable.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (SubjectDN?.GetHashCode() ?? 0);
                hash = hash * 23 + (IssuerDN?.GetHashCode() ?? 0);
                hash = hash * 23 + (NotBefore?.GetHashCode() ?? 0);
                hash = hash * 23 + (NotAfter?.GetHashCode() ?? 0);
                hash = hash * 23 + (SerialNumber?.GetHashCode() ?? 0);
                hash = hash * 23 + IsQualified.GetHashCode();
                hash = hash * 23 + HasMandate.GetHashCode();
                hash = hash * 23 + (EncodedForm?.GetHashCode() ?? 0);
                return hash;
            }
        }

        public static bool operator ==(UserCertificateDto left, UserCertificateDto right)
        {
            // ReferenceEquals and is null are used instead of == so the operator does not call
            // itself; two nulls compare equal.
            if (ReferenceEquals(left, right))
                return true;
            if (left is null || right is null)
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(UserCertificateDto left, UserCertificateDto right)
        {
            return !(left == right);
        }
    }

    public class DnInfoDto : IEquatable<DnInfoDto>
    {
        [JsonPropertyName("commonName")]
        public string CommonName { get; set; }

        [JsonPropertyName("countryName")]
        public string CountryName { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as DnInfoDto);
        }

        public bool Equals(DnInfoDto other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return CommonName == other.CommonName &&
                   CountryName == other.CountryName;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With both names null the hash is 17*23 + 0 = 391, then 391*23 + 0 = 8993.
                int hash = 17;
                hash = hash * 23 + (CommonName?.GetHashCode() ?? 0);
                hash = hash * 23 + (CountryName?.GetHashCode() ?? 0);
                return hash;
            }
        }

        public static bool operator ==(DnInfoDto left, DnInfoDto right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (left is null || right is null)
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(DnInfoDto left, DnInfoDto right)
        {
            return !(left == right);
        }
    }
}
