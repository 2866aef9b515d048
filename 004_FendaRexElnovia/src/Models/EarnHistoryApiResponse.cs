/*
 * Models earned-points history read from JSON and grouped for display. EarnHistoryNew wraps a list
 * of EarnReportDto rows with member, Asm and Tso flags, and EarnHistoryApiResponse carries the
 * same keys but a nullable transactionDateOrder. GroupedEarnedHistory is itself an
 * ObservableCollection of EarnReportDto rows with member header fields and an Expanded flag. A
 * change to Expanded also announces StateIcon, so a bound view can swap its arrow image when a
 * group opens or closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Models
{
    public class EarnHistoryApiResponse
    {
        [JsonProperty("transactionNo")]
        public string TransactionNo { get; set; }

        [JsonProperty("transactionDate")]
        public string TransactionDate { get; set; }

        [JsonProperty("memberCode")]
        public string MemberCode { get; set; }

        [JsonProperty("memberName")]
        public string MemberName { get; set; }

        [JsonProperty("firmName")]
        public string FirmName { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("region")]
        public string Region { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("district")]
        public string District { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("pinccode")]
        public string Pinccode { get; set; }

        [JsonProperty("couponCode")]
        public string CouponCode { get; set; }

        [JsonProperty("partNo")]
        public string PartNo { get; set; }

        [JsonProperty("partDescription")]
        public string PartDescription { get; set; }

        /// <summary>
        /// Points arrive as text; GroupedEarnedHistory.TotalPoints is a double that this file never
        /// computes from them.
        /// </summary>
        [JsonProperty("pointsEarned")]
        public string PointsEarned { get; set; }

        [JsonProperty("remarks")]
        public string Remarks { get; set; }

        [JsonProperty("dataUploadDate")]
        public string DataUploadDate { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        /// <summary>
        /// Nullable, so a JSON null or a missing key leaves null here, while EarnReportDto's
        /// DateTime falls back to DateTime.MinValue when the key is missing.
        /// </summary>
        [JsonProperty("transactionDateOrder")]
        public DateTime? TransactionDateOrder { get; set; }

        /// <summary>
        /// Expanded has no JsonProperty, so Newtonsoft reads and writes it under its own name; it
        /// defaults to false.
        /// </summary>
        public bool Expanded { get; set; }
    }

    public class EarnReportDto
    {
        [JsonProperty("transactionNo")]
        public string TransactionNo { get; set; }
        [JsonProperty("transactionDate")]
        public string TransactionDate { get; set; }
        [JsonProperty("memberCode")]
        public string MemberCode { get; set; }
        [JsonProperty("memberName")]
        public string MemberName { get; set; }
        [JsonProperty("firmName")]
        public string FirmName { get; set; }
        [JsonProperty("role")]
        public string Role { get; set; }
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("region")]
        public string Region { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("district")]
        public string District { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("pinccode")]
        public string Pinccode { get; set; }
        [JsonProperty("couponCode")]
        public string CouponCode { get; set; }
        [JsonProperty("partNo")]
        public string PartNo { get; set; }
        [JsonProperty("partDescription")]
        public string PartDescription { get; set; }
        [JsonProperty("pointsEarned")]
        public string PointsEarned { get; set; }
        [JsonProperty("remarks")]
        public string Remarks { get; set; }
        [JsonProperty("dataUploadDate")]
        public string DataUploadDate { get; set; }
        [JsonProperty("source")]
        public string Source { get; set; }
        [JsonProperty("transactionDateOrder")]
        public DateTime TransactionDateOrder { get; set; }
        public bool Expanded { get; set; }
    }

    public class EarnHistoryNew
    {
        [JsonProperty("earnReportDtos")]
        public IList<EarnReportDto> EarnReportDtos { get; set; }
        [JsonProperty("isMember")]
        public bool IsMember { get; set; }
        [JsonProperty("isAsm")]
        public bool IsAsm { get; set; }
        [JsonProperty("isTso")]
        public bool IsTso { get; set; }
        /// <summary>
        /// Typed object, so either id accepts a number, string or null without a fixed type;
        /// readers must inspect what arrived.
        /// </summary>
        [JsonProperty("regionId")]
        public object RegionId { get; set; }
        [JsonProperty("stateId")]
        public object StateId { get; set; }

    }

    /// <summary>
    /// Being an ObservableCollection, the group holds its rows directly, so adding or removing an
    /// EarnReportDto raises CollectionChanged for bound lists.
    /// </summary>
    public class GroupedEarnedHistory : ObservableCollection<EarnReportDto>, INotifyPropertyChanged
    {
        private bool _expanded;
        public string MemberCode { get; set; }
        public string MemberName { get; set; }
        public string MemberRole { get; set; }
        /// <summary>
        /// Set by whoever fills the group; nothing here sums the rows' PointsEarned.
        /// </summary>
        public double TotalPoints { get; set; }
        public bool Expanded
        {
            get { return _expanded; }
            set
            {

                // The equality check skips notifications when the value is unchanged, so setting
                // true on an already open group raises nothing.
                if (_expanded != value)
                {
                    _expanded = value;
                    OnPropertyChanged("Expanded");
                    // StateIcon is computed from Expanded and has no setter, so it is announced
                    // here; without this a bound icon would keep its old image.
                    OnPropertyChanged("StateIcon");
                }
            }
        }
        /// <summary>
        /// Example: Expanded true gives icon_arrow_down_white.png, false gives
        /// icon_arrow_right_white.png.
        /// </summary>
        public string StateIcon => Expanded ? "icon_arrow_down_white.png" : "icon_arrow_right_white.png";

        /// <summary>
        /// Declared here with INotifyPropertyChanged listed again, so listeners attached through
        /// that interface receive this event, which OnPropertyChanged(string) raises.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
