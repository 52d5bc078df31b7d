<?xml version="1.0" encoding="utf-8"?>
<!-- Editable item preview (CDocPreview, setting UI.EditableEmailPreview): the e-mail form's body, the item's
     fields as an HTML page, from the item's CDocDataSet as XML (statuses as names, dates formatted). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="dir" select="'ltr'"/>
  <xsl:variable name="doc" select="/*/Docs[1]"/>
  <xsl:template match="/">
    <html dir="{$dir}">
      <body>
        <h2><xsl:value-of select="$doc/Subject"/></h2>
        <table>
          <tr><td>From:</td><td><xsl:value-of select="/*/Users[PrincipalID = $doc/FromUser]/PrincipalName"/></td></tr>
          <tr><td>To:</td><td><xsl:apply-templates select="/*/Rights[Right = 2]"/></td></tr>
          <tr><td>Cc:</td><td><xsl:apply-templates select="/*/Rights[Right = 3]"/></td></tr>
          <tr><td>Status:</td><td><xsl:value-of select="$doc/Status"/></td></tr>
          <tr><td>Due date:</td><td><xsl:value-of select="$doc/DueDate"/></td></tr>
        </table>
        <div><xsl:value-of select="$doc/DescriptionHTML" disable-output-escaping="yes"/></div>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="Rights">
    <xsl:value-of select="/*/Users[PrincipalID = current()/PrincipalID]/PrincipalName"/>
    <xsl:text>; </xsl:text>
  </xsl:template>
</xsl:stylesheet>
