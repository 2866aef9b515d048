/*
 * Converts sale and reward records from API responses into view models. Two overloads turn Item or
 * ItemElement lists into award lists, copying ids, points and dates and picking the description,
 * product, quantity, value and selling user out of each record's named attributes.
 * GetClaimFormSales does the same for claim forms, and also sets the sale and claim date strings
 * and three claim flags from the claim status and the signed-in user name. GetGoalQuestRewards
 * wraps rewards and marks the chosen one. Each method is static, keeps the input order and reads
 * the input without changing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.Models
{
    public class ModelConverter
    {
        /// <summary>
        /// Builds one MyAwardsSale for each ItemElement, in input order.
        /// </summary>
        public static MyAwardsListData GetMyAwardsListData(IList<ItemElement> items)
        {
            MyAwardsListData salesData = new MyAwardsListData();

            // Items is created before the loop, so an empty input returns an empty list rather
            // than null.
            salesData.Items = new List<MyAwardsSale>();
            foreach (ItemElement referenceItem in items)
            {
                // A missing points value becomes 0.
                MyAwardsSale salesItem = new MyAwardsSale()
                {
                    SaleId = referenceItem.SaleId,
                    Points = referenceItem.Points ?? 0,
                    DateOfSale_DateTimeOffset = referenceItem.DateOfSale.Value,
                    DateOfClaim_DateTimeOffset = referenceItem.DateOfClaim.Value
                };

                // set other properties
                salesItem.DateOfSale_OnlyDateAsString = salesItem.DateOfSale_DateTimeOffset.ToString("d");

                // With attributes present, each attribute whose name equals one of the sale
                // attribute constants fills one property; names that match none are ignored, a
                // repeated name leaves the last value, and properties whose attribute is absent
                // keep their constructed values.
                if (referenceItem.Attributes != null)
                {
                    foreach (Attribute attribute in referenceItem.Attributes)
                        if (attribute.Name.Equals(AppConstants.SaleAttribute.Description))
                        {
                            salesItem.Description = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Product))
                        {
                            salesItem.Product = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Quantity))
                        {
                            // Convert.ToInt64 parses with the current culture: "12" gives 12,
                            // while "1.5", "abc" or a number beyond the long range throws and the
                            // quantity falls back to 0.
                            try
                            {
                                salesItem.Quantity = Convert.ToInt64(attribute.ValueAsString);
                            }
                            catch (Exception)
                            {
                                salesItem.Quantity = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Value))
                        {
                            // Parsed with the invariant culture, so "12.50" gives 12.5 whatever
                            // the device language; commas count as group separators, so "12,50"
                            // gives 1250, and unparseable text falls back to 0.
                            try
                            {
                                salesItem.Value = Convert.ToDouble(attribute.ValueAsString, CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                                salesItem.Value = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.SellingUser))
                        {
                            salesItem.SellingUser = attribute.ValueAsString;
                        }
                }
                else // set all to default
                {
                    // Text fields become empty strings here rather than null.
                    salesItem.Description = string.Empty;
                    salesItem.Product = string.Empty;
                    salesItem.Quantity = 0;
                    salesItem.Value = 0;
                    salesItem.SellingUser = string.Empty;
                }

                // add it to the list
                salesData.Items.Add(salesItem);
            }
            return salesData;
        }

        /// <summary>
        /// Same mapping as the ItemElement overload, taking Item records instead.
        /// </summary>
        public static MyAwardsListData GetMyAwardsListData(IList<Item> items)
        {
            MyAwardsListData salesData = new MyAwardsListData();

            salesData.Items = new List<MyAwardsSale>();
            foreach (Item referenceItem in items)
            {
                MyAwardsSale salesItem = new MyAwardsSale()
                {
                    SaleId = referenceItem.SaleId,
                    Points = referenceItem.Points ?? 0,
                    DateOfSale_DateTimeOffset = referenceItem.DateOfSale.Value,
                    DateOfClaim_DateTimeOffset = referenceItem.DateOfClaim.Value,
                };

                // set other properties
                salesItem.DateOfSale_OnlyDateAsString = salesItem.DateOfSale_DateTimeOffset.ToString("d");
                // The "d" format is the current culture's short date pattern, so both date strings
                // follow the device language.
                salesItem.DateOfClaim_OnlyDateAsString = salesItem.DateOfClaim_DateTimeOffset.ToString("d");

                // Attribute matching repeats the rules of the overload above, including the 0
                // fallback for unparseable quantity and value.
                if (referenceItem.Attributes != null)
                {
                    foreach (Attribute attribute in referenceItem.Attributes)
                        if (attribute.Name.Equals(AppConstants.SaleAttribute.Description))
                        {
                            salesItem.Description = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Product))
                        {
                            salesItem.Product = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Quantity))
                        {
                            try
                            {
                                salesItem.Quantity = Convert.ToInt64(attribute.ValueAsString);
                            }
                            catch (Exception)
                            {
                                salesItem.Quantity = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Value))
                        {
                            try
                            {
                                salesItem.Value = Convert.ToDouble(attribute.ValueAsString, CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                                salesItem.Value = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.SellingUser))
                        {
                            salesItem.SellingUser = attribute.ValueAsString;
                        }
                }
                else // set all to default
                {
                    salesItem.Description = string.Empty;
                    salesItem.Product = string.Empty;
                    salesItem.Quantity = 0;
                    salesItem.Value = 0;
                    salesItem.SellingUser = string.Empty;
                }

                // add it to the list
                salesData.Items.Add(salesItem);
            }
            return salesData;
        }
        /// <summary>
        /// Builds claim form rows from Item records into an ObservableCollection that the caller
        /// can bind to directly; each row takes its id, claimability and the status name and
        /// display name from ClaimStatus.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Sale> GetClaimFormSales (IList<Item> items)
        {
            System.Collections.ObjectModel.ObservableCollection<Sale> salesData = new System.Collections.ObjectModel.ObservableCollection<Sale>();
            foreach (Item referenceItem in items)
            {
                Sale salesItem = new Sale()
                {
                    SaleId = referenceItem.SaleId,
                    CanBeClaimed = referenceItem.CanBeClaimed,
                    ClaimStatusName = referenceItem.ClaimStatus.Name,
                    ClaimStatusDisplayName = referenceItem.ClaimStatus.DisplayName,
                };

                // Matching follows the award overloads, with one more attribute, DateOfSale, that
                // sets the sale date.
                if (referenceItem.Attributes != null)
                {
                    foreach (Attribute attribute in referenceItem.Attributes)
                        if (attribute.Name.Equals(AppConstants.SaleAttribute.Description))
                        {
                            salesItem.Description = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Product))
                        {
                            salesItem.Product = attribute.ValueAsString;
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Quantity))
                        {
                            try
                            {
                                salesItem.Quantity = Convert.ToInt64(attribute.ValueAsString);                                
                            }
                            catch (Exception)
                            {
                                salesItem.Quantity = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.Value))
                        {
                            try
                            {
                                salesItem.Value = Convert.ToDouble(attribute.ValueAsString, CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                                salesItem.Value = 0;
                            }
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.DateOfSale))
                        {                            
                            // A DateOfSale attribute without a date gives DateTimeOffset.MinValue,
                            // which later renders as an empty string.
                            salesItem.SaleDateTimeOffset = attribute.ValueAsDate.HasValue ? attribute.ValueAsDate.GetValueOrDefault() : DateTimeOffset.MinValue;                            
                            salesItem.OnlySaleDateAsString = salesItem.SaleDateTimeOffset.ToString("d");
                        }
                        else if (attribute.Name.Equals(AppConstants.SaleAttribute.SellingUser))
                        {
                            salesItem.SellingUser = attribute.ValueAsString;
                        }
                }
                else // set all to default
                {
                    salesItem.Description = string.Empty;
                    salesItem.Product = string.Empty;
                    salesItem.Quantity = 0;
                    salesItem.Value = 0;                    
                    // MinValue marks the sale date as missing; the string step below turns it into
                    // empty text.
                    salesItem.SaleDateTimeOffset = DateTimeOffset.MinValue;
                    salesItem.SellingUser = string.Empty;
                }

                // The claim date comes from dateOfStatusChange, not from an attribute, and a null
                // falls back to MinValue.
                salesItem.ClaimDateTimeOffset = referenceItem.dateOfStatusChange.HasValue ? referenceItem.dateOfStatusChange.Value : DateTimeOffset.MinValue;

                // Recomputed after the loop so both paths agree: a MinValue date gives an empty
                // string and any other date its short-date text, replacing any string set inside
                // the loop.
                salesItem.OnlySaleDateAsString = salesItem.SaleDateTimeOffset == DateTimeOffset.MinValue ? string.Empty : salesItem.SaleDateTimeOffset.ToString("d");
                salesItem.OnlyClaimDateAsString = ((salesItem.ClaimDateTimeOffset == DateTimeOffset.MinValue) ? string.Empty : salesItem.ClaimDateTimeOffset.ToString("d")) ;


                // Status names are compared exactly against the AppConstants values, so a
                // difference in case does not match. An unclaimed row is open to claim and claimed
                // by nobody; a row with any other status than these two keeps all three flags as
                // the Sale was constructed.
                if(salesItem.ClaimStatusName.Equals(AppConstants.SaleClaim.UnclaimedStatus))
                {  
                    // if the sale can be claimed
                    salesItem.IsAvailableForClaiming = true;
                    salesItem.IsClaimedByAnother = false;
                    salesItem.IsClaimedBySelf = false;
                }
                else if (salesItem.ClaimStatusName.Equals(AppConstants.SaleClaim.ClaimedStatus))
                {
                    // A claimed row is never open to claim; the selling user decides whose claim
                    // it is.
                    salesItem.IsAvailableForClaiming = false;
                    // The selling user is compared exactly with the name in
                    // DataLayer.Data.Username; a null selling user counts as a claim by another
                    // user.
                    if (salesItem.SellingUser != null && salesItem.SellingUser.Equals(DataLayer.Data.Username))
                    {
                        // if the sale is claimed by self
                        salesItem.IsClaimedByAnother = false;
                        salesItem.IsClaimedBySelf = true;
                    }
                    else
                    {
                        salesItem.IsClaimedByAnother = true;
                        salesItem.IsClaimedBySelf = false;
                    }
                }

                

                // add it to the list
                salesData.Add(salesItem);
            }
            // Returns the filled collection in the same order as the input.
            return salesData;
        }

        /// <summary>
        /// Wraps each reward as a goal quest item; it is selected when target, level and points all
        /// equal those of selectedReward, and none is selected when selectedReward is null.
        /// MQTarget must not be null. No rewards (null) give an empty list.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<GoalQuestItem> GetGoalQuestRewards(IList<Reward> items, Reward selectedReward, object MQTarget)
        {
            System.Collections.ObjectModel.ObservableCollection<GoalQuestItem> quizItems = new System.Collections.ObjectModel.ObservableCollection<GoalQuestItem>();

            foreach (Reward item in items ?? new List<Reward>())
            {                
                // Every item gets the same MQTarget text, and Id plays no part in the match, so
                // two rewards with equal target, level and points are both marked selected.
                GoalQuestItem quizItem = new GoalQuestItem()
                {
                    Points = item.Points,
                    Target = item.Target,
                    TargetLevel = item.TargetLevel,
                    Id = item.Id,
                    MQTarget = MQTarget.ToString(),
                    IsSelected = (selectedReward != null && (selectedReward.Target == item.Target && selectedReward.TargetLevel == item.TargetLevel && selectedReward.Points == item.Points))
                };                
                quizItems.Add(quizItem);
            }
            return quizItems;
        }
    }
}
