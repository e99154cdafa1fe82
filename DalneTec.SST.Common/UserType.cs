namespace DalneTec.SST.Common
{
	#region using directives
	using System;
	using System.Xml;
	using System.Xml.Serialization;
	using System.CodeDom.Compiler;
	#endregion

	/// <summary>
	/// An user type entity
	/// </summary>
	[XmlRoot(
		ElementName = "UserType", 
		IsNullable = true, 
		Namespace = @"")]
	[GeneratedCode(@"System.Xml", @"4.0.30319.233")]
	[Serializable()]
	[System.ComponentModel.DesignerCategory(@"code")]
	public class UserType : EntityBase< UserType >
	{
		
		#region Private Fields

		private string idField;
		private string nameField;
		private string userLevelField;
		private string passwordField;
		private string photoField;
		private bool passwordVisibilityField;
		private bool loginErrorField;
		private bool autoLoginField;
		#endregion


		#region Public Properties
		///<summary>
		///Gets / Sets Id
		///</summary>
		[XmlAttribute(AttributeName = @"Id")]
		
		public string Id
		{
			get
			{
				return this.idField;	
			}
			set
			{
				if ( this.idField != null )  
				{
					if ( this.idField.Equals( value ) == false )
					{	
						this.idField = value;
						this.OnPropertyChanged( "Id" );
					}
				} 
				else 
				{
					this.idField = value;
					this.OnPropertyChanged( "Id" );
				}
			
		 	}
		} // End of property Id
		///<summary>
		///Gets / Sets Name
		///</summary>
		[XmlAttribute(AttributeName = @"Name")]
		
		public string Name
		{
			get
			{
				return this.nameField;	
			}
			set
			{
				if ( this.nameField != null )  
				{
					if ( this.nameField.Equals( value ) == false )
					{	
						this.nameField = value;
						this.OnPropertyChanged( "Name" );
					}
				} 
				else 
				{
					this.nameField = value;
					this.OnPropertyChanged( "Name" );
				}
			
		 	}
		} // End of property Name
		///<summary>
		///Gets / Sets UserLevel
		///</summary>
		[XmlAttribute(AttributeName = @"UserLevel")]
		
		public string UserLevel
		{
			get
			{
				return this.userLevelField;	
			}
			set
			{
				if ( this.userLevelField != null )  
				{
					if ( this.userLevelField.Equals( value ) == false )
					{	
						this.userLevelField = value;
						this.OnPropertyChanged( "UserLevel" );
					}
				} 
				else 
				{
					this.userLevelField = value;
					this.OnPropertyChanged( "UserLevel" );
				}
			
		 	}
		} // End of property UserLevel
		///<summary>
		///Gets / Sets Password
		///</summary>
		[XmlAttribute(AttributeName = @"Password")]
		
		public string Password
		{
			get
			{
				return this.passwordField;	
			}
			set
			{
				if ( this.passwordField != null )  
				{
					if ( this.passwordField.Equals( value ) == false )
					{	
						this.passwordField = value;
						this.OnPropertyChanged( "Password" );
					}
				} 
				else 
				{
					this.passwordField = value;
					this.OnPropertyChanged( "Password" );
				}
			
		 	}
		} // End of property Password
		///<summary>
		///Gets / Sets Photo
		///</summary>
		[XmlAttribute(AttributeName = @"Photo")]
		
		public string Photo
		{
			get
			{
				return this.photoField;	
			}
			set
			{
				if ( this.photoField != null )  
				{
					if ( this.photoField.Equals( value ) == false )
					{	
						this.photoField = value;
						this.OnPropertyChanged( "Photo" );
					}
				} 
				else 
				{
					this.photoField = value;
					this.OnPropertyChanged( "Photo" );
				}
			
		 	}
		} // End of property Photo
		///<summary>
		///Gets / Sets PasswordVisibility
		///</summary>
		[XmlAttribute(AttributeName = @"PasswordVisibility")]
		
		public bool PasswordVisibility
		{
			get
			{
				return this.passwordVisibilityField;	
			}
			set
			{
				if ( this.passwordVisibilityField.Equals( value ) == false )
				{	
					this.passwordVisibilityField = value;
					this.OnPropertyChanged( "PasswordVisibility" );
				}
			}
		} // End of property PasswordVisibility
		///<summary>
		///Gets / Sets LoginError
		///</summary>
		[XmlAttribute(AttributeName = @"LoginError")]
		
		public bool LoginError
		{
			get
			{
				return this.loginErrorField;	
			}
			set
			{
				if ( this.loginErrorField.Equals( value ) == false )
				{	
					this.loginErrorField = value;
					this.OnPropertyChanged( "LoginError" );
				}
			}
		} // End of property LoginError
		///<summary>
		///Gets / Sets AutoLogin
		///</summary>
		[XmlAttribute(AttributeName = @"AutoLogin")]
		
		public bool AutoLogin
		{
			get
			{
				return this.autoLoginField;	
			}
			set
			{
				if ( this.autoLoginField.Equals( value ) == false )
				{	
					this.autoLoginField = value;
					this.OnPropertyChanged( "AutoLogin" );
				}
			}
		} // End of property AutoLogin

		#endregion
	} // End of class UserType
}
